namespace Portal.CerberusV2
{
    using System;
    using System.Threading.Tasks;
    using Portal.Common;
    using Portal.Common.CerberusV2_1;
    using Portal.DataModel.Cerberus;
    using Portal.DataModel.CerberusV2_1;
    using AuthModeConstraints = Portal.DataModel.CerberusV2_1.AuthModeConstraints;
    using SetAuthConstraintsRequest = Portal.Common.CerberusV2_1.SetAuthConstraintsRequest;

    /// <summary>
    /// A client for auth-constraints support
    /// </summary>
    public interface IConstraintsClient
    {
        /// <summary>
        /// Gets api constraints for current user and his principals
        /// </summary>
        /// <param name="request">Constraints get request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional sessionId</param>
        /// <returns>Operation result with constraints</returns>
        Task<OperationResult<AuthModeConstraints>> GetAuthConstraintsAsync(GetAuthConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Sets api constraints for current user and his principals
        /// </summary>
        /// <param name="request">Constraints get request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional sessionId</param>
        /// <returns>Operation result with constraints</returns>
        Task<OperationResult<AuthModeConstraints>> SetAuthConstraintsAsync(SetAuthConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Resets api constraints for current user and his principals
        /// </summary>
        /// <param name="request">Constraints get request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <param name="sessionId">Optional sessionId</param>
        /// <returns>Operation result</returns>
        Task<OperationResult> ResetAuthConstraintsAsync(ResetAuthConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
