/*
 * Declares an obsolete Cerberus assignments client with one read and one update of a principal's
 * assignments; each Obsolete message points to Portal.CerberusV2.IAssignmentsClient.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.Common.Cerberus;
using Portal.CerberusV2;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    [Obsolete("Используйте Portal.CerberusV2.IAssignmentsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IAssignmentsClient
    {
        [Obsolete("Используйте Portal.CerberusV2.IAssignmentsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<PrincipalAssignments>> GetPrincipalAssignments(GetPrincipalAssignmentsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// The update returns a RolesNamesList inside its result rather than a bare
        /// OperationResult.
        /// </summary>
        [Obsolete("Используйте Portal.CerberusV2.IAssignmentsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<RolesNamesList>> UpdatePrincipalAssignments(UpdatePrincipalAssignmentsRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
