/*
 * Declares an obsolete constraints client scoped by ServiceArea. It can read all constraints, set
 * them, or reset one kind or all of them, and each call returns a ConstraintsSet.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.CerberusV2;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IConstraintsClient
    {
        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<ConstraintsSet>> GetAllAsync(ServiceArea area, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<ConstraintsSet>> SetAsync(SetConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<ConstraintsSet>> ResetAuthModeAsync(ServiceArea area, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Obsolete with the error flag set to true, so any call to this member fails to compile
        /// instead of warning; implementations of the interface must still provide it.
        /// </summary>
        [Obsolete("Deprecated api. Contact #portal, please", true)]
        Task<OperationResult<ConstraintsSet>> ResetIpAddressAsync(ServiceArea area, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Takes only the area and returns a ConstraintsSet, as the other resets do.
        /// </summary>
        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<ConstraintsSet>> ResetAllAsync(ServiceArea area, TimeSpan? timeout = null, string sessionId = null);
    }
}
