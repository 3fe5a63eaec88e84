/*
 * Exposes MergeUsersResult's service-error and generic-error factories through
 * IResultFactory<MergeUsersResult> and forwards every argument unchanged. The static Instance
 * holds no state and can be shared by all callers.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.Requisites
{
    internal class MergeUsersResultFactory : IResultFactory<MergeUsersResult>
    {
        public static readonly MergeUsersResultFactory Instance = new MergeUsersResultFactory();

        public MergeUsersResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string>? errorMessages)
        {
            return MergeUsersResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        }

        public MergeUsersResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return MergeUsersResult.CreateError(status, responseCode);
        }
    }
}
