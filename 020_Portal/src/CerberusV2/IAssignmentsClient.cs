namespace Portal.CerberusV2
{
    using System;
    using System.Threading.Tasks;
    using Portal.Common;
    using Portal.Common.Cerberus;
    using Portal.DataModel.Cerberus;

    /// <summary>
    /// An interface presents abilities to work with roles of principal
    /// </summary>
    public interface IAssignmentsClient
    {
        /// <summary>
        /// Gets all assigned roles for concrete principal
        /// Can be used to check of pandora-resources belonging
        /// </summary>
        /// <param name="request">Request for getting roles of principal</param>
        Task<OperationResult<PrincipalAssignments>> GetPrincipalAssignments(GetPrincipalAssignmentsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Updates assigned roles for given list of principals
        /// </summary>
        /// <param name="request">Request for updating roles of principal</param>
        Task<OperationResult<RolesNamesList>> UpdatePrincipalAssignments(UpdatePrincipalAssignmentsRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
