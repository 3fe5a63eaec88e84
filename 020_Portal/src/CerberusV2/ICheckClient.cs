namespace Portal.CerberusV2
{
    using System;
    using System.Threading.Tasks;
    using Portal.Common.CerberusV2_1;
    using Portal.DataModel.CerberusV2;

    /// <summary>
    /// An interface presents abilities to work with rights checks
    /// </summary>
    public interface ICheckClient
    {
        /// <summary>
        /// Checks principal's roles
        /// </summary>
        /// <param name="request">Request for roles check</param>
        /// <param name="timeout">Optional timeout</param>
        /// <returns>Missing roles for operations</returns>
        Task<CheckRolesResult> CheckRolesAsync(CheckRolesRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// Checks objects existence by names. Returns ones, which exist
        /// </summary>
        /// <param name="request">Request for objects check</param>
        /// <param name="timeout">Optional timeout</param>
        /// <returns>Objects, which exist</returns>
        Task<CheckObjectsResult> CheckObjectsAsync(CheckObjectsByNameRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// Checks objects existence by names in concrete hierarchy level. Returns ones, which exist
        /// </summary>
        /// <param name="request">Request for objects check</param>
        /// <param name="timeout">Optional timeout</param>
        /// <returns>Objects, which exist</returns>
        Task<CheckObjectsResult> CheckObjectsAsync(CheckObjectsByHierarchyLevelRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// Checks api constraints
        /// </summary>
        /// <param name="request">Constraints request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <returns>Missing checks</returns>
        [Obsolete("Используйте CheckConstraintsAsyncV2_1")]
        Task<CheckConstraintsResult> CheckConstraintsAsync(Portal.DataModel.CerberusV2.CheckConstraintsRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// Checks api constraints
        /// </summary>
        /// <param name="request">Constraints request</param>
        /// <param name="timeout">Optional timeout</param>
        /// <returns>Missing checks</returns>
        Task<CheckConstraintsResult> CheckConstraintsAsyncV2_1(Portal.Common.CerberusV2_1.CheckConstraintsRequest request, TimeSpan? timeout = null);
    }
}
