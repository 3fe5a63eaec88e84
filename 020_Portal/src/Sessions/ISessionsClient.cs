/*
 * Declares the assembly-internal contract for session operations. It covers reading session state,
 * counting sessions, deleting one, all or a batch of sessions, reading second-factor state and
 * refreshing. It also reads or patches the requisites attached to a session. Sessions are
 * identified by a required sessionId or by a request object, and timeout is the last, optional
 * parameter of every method.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Auth;
using Portal.Common;
using Portal.DataModel.Auth;
using Portal.DataModel.Auth.Requests;

namespace Portal.Sessions
{
    internal interface ISessionsClient
    {
        Task<OperationResult<SessionState>> GetSessionStateAsync(string sessionId, TimeSpan? timeout = null);
        Task<OperationResult<int>> GetSessionsCountAsync(string sessionId, IList<string> excludeTypes = null, TimeSpan? timeout = null);
        Task<OperationResult> DeleteSessionAsync(string sessionId, TimeSpan? timeout = null);
        /// <summary>
        /// The three DeleteAllSessionsAsync overloads identify their target in different ways. The
        /// first uses a sessionId with an exceptMe flag, the second a DeleteAllSessionsRequest, and
        /// the third a user Guid with a givenSid. The first and third take an optional excludeTypes
        /// list.
        /// </summary>
        Task<OperationResult> DeleteAllSessionsAsync(string sessionId, bool exceptMe, IList<string> excludeTypes = null, TimeSpan? timeout = null);
        Task<OperationResult> DeleteAllSessionsAsync(DeleteAllSessionsRequest deleteAllSessionsRequest, TimeSpan? timeout = null);
        Task<OperationResult> DeleteAllSessionsAsync(Guid userId, string givenSid, IList<string> excludeTypes = null, TimeSpan? timeout = null);
        Task<OperationResult> BatchDeleteSessionsAsync(BatchDeleteSessionsRequest batchDeleteSessionsRequest, TimeSpan? timeout = null);
        Task<OperationResult<SessionState>> GetSecondFactorSessionState(string sessionId, string ipAddress, TimeSpan? timeout = null);
        Task<OperationResult<SessionResponse>> RefreshSession(RefreshSessionRequest refreshSessionRequest, TimeSpan? timeout = null);
        Task<OperationResult<SessionStateWithRequisites>> GetSessionWithRequisitesAsync(string sessionId, TimeSpan? timeout = null);
        Task<OperationResult> PatchSessionRequisitesAsync(PatchSessionRequisitesRequest patchRequest, TimeSpan? timeout = null);
    }
}
