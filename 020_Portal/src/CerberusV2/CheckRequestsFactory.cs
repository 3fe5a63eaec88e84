/*
 * Builds the POST requests for Cerberus access checks: roles, objects by name or by hierarchy
 * level, and constraints. Every method sends the whole request object as the body to a fixed check
 * path. Every method passes null as the session id. Two constraint variants exist: one posts to
 * the fixed v2.0 path and the other to the current-version path.
 */
using Portal.Common;
using Portal.DataModel.CerberusV2;

using Vostok.Clusterclient.Core.Model;

using CheckConstraintsRequestV2_1 = Portal.Common.CerberusV2_1.CheckConstraintsRequest;

namespace Portal.CerberusV2
{
    internal class CheckRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public CheckRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// Posts the request to cerberus/v2.3/check/roles. CheckRolesResultMapper is written to
        /// read the OK, Unauthorized and Forbidden responses to a roles check.
        /// </summary>
        public Request CheckRoles(CheckRolesRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Check.Roles, null)
                .SetBody(request)
                .Build();
        }

        public Request CheckObjects(CheckObjectsByNameRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Check.Objects, null)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Overload chosen by argument type: the hierarchy-level request goes to check/objects/all,
        /// while the by-name request goes to check/objects.
        /// </summary>
        public Request CheckObjects(CheckObjectsByHierarchyLevelRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Check.ObjectsAll, null)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Uses the hard-coded cerberus/v2.0/check/constraints path, whatever ApiVersion is.
        /// </summary>
        public Request CheckConstraints(CheckConstraintsRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Check.ConstraintsV2_0, null)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Despite the V2_1 suffix, the path comes from BasePath, so this currently posts to
        /// cerberus/v2.3/check/constraints with the CerberusV2_1 request model as the body.
        /// </summary>
        public Request CheckConstraintsV2_1(CheckConstraintsRequestV2_1 request)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Check.Constraints, null)
                .SetBody(request)
                .Build();
        }
    }
}
