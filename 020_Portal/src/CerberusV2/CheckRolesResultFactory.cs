/*
 * Adapts CheckRolesResult to IResultFactory so the sender can build failure results through one
 * shared, stateless instance.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.CerberusV2
{
    internal class CheckRolesResultFactory : IResultFactory<CheckRolesResult>
    {
        public CheckRolesResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            // Service errors created here always have a null fix URL and no violations.
            return CheckRolesResult.CreateServiceError(responseCode, errorStatus, errorMessages, null);
        }

        public CheckRolesResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return CheckRolesResult.CreateError(status, responseCode);
        }

        public static readonly CheckRolesResultFactory Instance = new CheckRolesResultFactory();
    }
}
