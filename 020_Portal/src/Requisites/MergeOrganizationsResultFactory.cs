/*
 * Adapts MergeOrganizationsResult's static factories to IResultFactory<MergeOrganizationsResult>
 * so generic code can build error results for organization merges, and both methods forward their
 * arguments unchanged. Instance holds no state, so one shared object serves every caller.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.Requisites
{
    internal class MergeOrganizationsResultFactory : IResultFactory<MergeOrganizationsResult>
    {
        public static readonly MergeOrganizationsResultFactory Instance = new MergeOrganizationsResultFactory();

        public MergeOrganizationsResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string>? errorMessages)
        {
            return MergeOrganizationsResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        }

        public MergeOrganizationsResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return MergeOrganizationsResult.CreateError(status, responseCode);
        }
    }
}
