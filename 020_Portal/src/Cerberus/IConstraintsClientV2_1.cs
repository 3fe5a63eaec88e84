/*
 * Declares an obsolete auth-constraints client with the same shape as IConstraintsClientV2, except
 * that get and set use the AuthModeConstraints type from DataModel.CerberusV2_1.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Cerberus;
namespace Portal.Cerberus
{
    [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
    public interface IConstraintsClientV2_1
    {
        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<DataModel.CerberusV2_1.AuthModeConstraints>> GetAuthConstraintsAsync(GetAuthConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Set takes the request type from Common.CerberusV2_1, which resolves to
        /// Portal.Common.CerberusV2_1 from inside the Portal namespace; get and reset use the
        /// unqualified request types from the imported namespaces.
        /// </summary>
        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult<DataModel.CerberusV2_1.AuthModeConstraints>> SetAuthConstraintsAsync(Common.CerberusV2_1.SetAuthConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);

        [Obsolete("Используйте Portal.CerberusV2.IConstraintsClient. Поддержка этого модуля будет прекращена. По вопросам миграции обращайтесь в slack: #portal")]
        Task<OperationResult> ResetAuthConstraintsAsync(ResetAuthConstraintsRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
