/*
 * Reads pages of PermissionsEvent, across all users or for one user id. The request shapes each
 * page, and every call takes an optional timeout and session id.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Permissions;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Permissions
{
    public interface IPermissionsEventClient
    {
        Task<OperationResult<EventsResponse<PermissionsEvent>>> GetAllPermissionsEvents(PermissionsEventRequest request, TimeSpan? timeout = default, string sessionId = default);

        Task<OperationResult<EventsResponse<PermissionsEvent>>> GetPermissionsEventsByUserId(Guid userId, PermissionsEventRequest request, TimeSpan? timeout = default, string sessionId = default);
    }
}
