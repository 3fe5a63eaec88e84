/*
 * Declares an obsolete, request-based client for auth-mode constraints. Get and set return
 * AuthModeConstraints, while reset returns a plain OperationResult. All three messages point to
 * Portal.CerberusV2.IConstraintsClient.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IConstraintsClientV2
    {
        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<AuthModeConstraints>> GetAuthConstraintsAsync(GetAuthConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<AuthModeConstraints>> SetAuthConstraintsAsync(SetAuthConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Reset reports only success or failure and does not return the constraints.
        /// </summary>
        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> ResetAuthConstraintsAsync(ResetAuthConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
