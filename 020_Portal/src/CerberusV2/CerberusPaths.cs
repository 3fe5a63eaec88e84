/*
 * Holds, in one place, every relative URL path and query-parameter name used to call the Cerberus
 * service. Current paths are built from BasePath, "cerberus/v2.3/", and are grouped by resource:
 * integrations, services, role assignments, roles, checks, constraints, events, objects, operation
 * groups, permissions and principals. A few groups also keep hard-coded paths for older API
 * versions (v2.0 and v2.1), which the request factories still use for some calls. Constants are
 * concatenated at compile time. The static methods insert caller-supplied names or ids as path
 * segments without escaping them.
 */
using System;
using Portal.DataModel.Cerberus;

namespace Portal.CerberusV2
{
    internal class CerberusPaths
    {
        /// <summary>
        /// BasePath refers to constants declared below it; C# const initializers may use later
        /// declarations, so the order is harmless. The value ends with the delimiter, so each
        /// suffix below starts without a slash.
        /// </summary>
        private const string BasePath = Prefix + Delimiter + ApiVersion + Delimiter;
        private const string ApiVersion = "v2.3";
        private const string Delimiter = "/";
        private const string Prefix = "cerberus";

        public static class Integrations
        {
            public const string Collection = BasePath + "integrations";
            public const string WithPandoraResource = BasePath + "integrations/pandora-resource";
            public const string SearchByCerberusId = BasePath + "integrations/by-cerberus-id";
            public const string SearchByTypes = BasePath + "integrations/by-types";
            /// <summary>
            /// Example: id "42" gives cerberus/v2.3/integrations/pandora-resource/42. Operations
            /// and Roles then add "/operations" or "/roles" to that.
            /// </summary>
            public static string PandoraResourceWithId(string id) => BasePath + "integrations/pandora-resource/" + id;
            public static string Operations(string id) => PandoraResourceWithId(id) + "/operations";
            public static string Roles(string id) => PandoraResourceWithId(id) + "/roles";

            #region Deprecated.

            /// <summary>
            /// These paths fix the v2.1 prefix as literals rather than using BasePath, so changing
            /// ApiVersion does not affect them.
            /// </summary>
            [Obsolete]
            public static class V2_1
            {
                [Obsolete]
                public const string Collection = "cerberus/v2.1/integrations";
                [Obsolete]
                public const string WithPandoraResource = "cerberus/v2.1/integrations/pandora-resource";

                [Obsolete]
                public static string PandoraResourceWithId(string id) => "cerberus/v2.1/integrations/pandora-resource/" + id;

                [Obsolete]
                public static string Operations(string id) => PandoraResourceWithId(id) + "/operations";
            }

            #endregion
        }

        public static class Services
        {
            private const string ServicesSegment = "services";
            private const string OperationsSegment = "operations";
            private const string AdminsSegment = "admins";

            /// <summary>
            /// GetService, AddService, PatchService and DeleteService all return the same path,
            /// ServiceByName. Which action is meant depends only on the HTTP verb the caller uses.
            /// </summary>
            public static string GetService(string serviceName) => ServiceByName(serviceName);
            /// <summary>
            /// This is a property, not a method, and gives cerberus/v2.3/services.
            /// </summary>
            public static string GetServicesList => BasePath + ServicesSegment;
            public static string AddService(string serviceName) => ServiceByName(serviceName);
            public static string PatchService(string serviceName) => ServiceByName(serviceName);
            public static string DeleteService(string serviceName) => ServiceByName(serviceName);
            /// <summary>
            /// Example: ("billing", "read") gives cerberus/v2.3/services/billing/operations/read.
            /// </summary>
            public static string OperationByName(string serviceName, string operationName) => ServiceOperations(serviceName) + Delimiter + operationName;

            /// <summary>
            /// The optional base path lets callers prefix the service path with something other
            /// than the current version. Example: "billing" with the default gives
            /// cerberus/v2.3/services/billing.
            /// </summary>
            public static string ServiceByName(string serviceName, string overrideBasePath = BasePath)
            {
                return overrideBasePath + ServicesSegment + Delimiter + serviceName;
            }

            public static string ServiceOperations(string serviceName) => ServiceByName(serviceName) + Delimiter + OperationsSegment;
            public static string ServiceAdmins(string serviceName) => ServiceByName(serviceName) + Delimiter + AdminsSegment;
        }

        public static class Assignments
        {
            /// <summary>
            /// The enum member's name is lower-cased into the path, so a member named Foo gives
            /// cerberus/v2.3/principals/foo/roles. Renaming an enum member changes the URL.
            /// </summary>
            public static string PrincipalRoles(PrincipalType type)
            {
                return BasePath + "principals" + Delimiter + type.ToString().ToLowerInvariant() + Delimiter + "roles";
            }
        }

        public static class Roles
        {
            private const string RolesSegment = "roles";
            private const string SearchByPrefix = "search-by-prefix";
            public const string WithPermittedObjects = CerberusPaths.BasePath + "roles/search-with-permitted-objects";
            public const string PrefixToQuery = "prefix";

            public static string GetRole(string serviceName, string roleName) => RoleInServiceByName(serviceName, roleName);
            /// <summary>
            /// Service roles live under the service path, for example
            /// cerberus/v2.3/services/billing/roles.
            /// </summary>
            public static string GetServiceRoles(string serviceName) => CerberusPaths.Services.ServiceByName(serviceName) + Delimiter + RolesSegment;
            public static string AddRole(string serviceName, string roleName) => RoleInServiceByName(serviceName, roleName);
            public static string PatchRole(string serviceName, string roleName) => RoleInServiceByName(serviceName, roleName);
            public static string DeleteRole(string serviceName, string roleName) => RoleInServiceByName(serviceName, roleName);
            /// <summary>
            /// Example: "billing" gives cerberus/v2.3/services/billing/roles/search-by-prefix.
            /// </summary>
            public static string SearchRoleByPrefix(string serviceName) => GetServiceRoles(serviceName) + Delimiter + SearchByPrefix;

            /// <summary>
            /// Example: ("billing", "admin") gives cerberus/v2.3/services/billing/roles/admin. The
            /// base-path override is passed on to ServiceByName.
            /// </summary>
            private static string RoleInServiceByName(string serviceName, string roleName, string overrideBasePath = BasePath)
            {
                return CerberusPaths.Services.ServiceByName(serviceName, overrideBasePath) + Delimiter + RolesSegment + Delimiter + roleName;
            }
        }

        public static class Check
        {
            /// <summary>
            /// CheckPath ends with a slash, so the constants below add only their last segment.
            /// </summary>
            private const string CheckPath = BasePath + "check/";

            public const string Roles = CheckPath + "roles";
            public const string Objects = CheckPath + "objects";
            public const string ObjectsAll = CheckPath + "objects/all";
            public const string Constraints = CheckPath + "constraints";

            #region Deprecated.

            /// <summary>
            /// This path is fixed at v2.0 and is used by CheckRequestsFactory.CheckConstraints,
            /// while the Constraints constant above follows the current BasePath.
            /// </summary>
            public const string ConstraintsV2_0 = "cerberus/v2.0/check/constraints";

            #endregion
        }

        public static class Constraints
        {
            public const string Auth = BasePath + "constraints/auth";
            #region Deprecated.

            /// <summary>
            /// This path is fixed at v2.0. ConstraintsRequestsFactory uses Auth, which follows the
            /// current BasePath, not this one.
            /// </summary>
            public const string AuthV2_0 = "cerberus/v2.0/constraints/auth";

            #endregion
        }

        public static class Events
        {
            public const string Collection = BasePath + "events";
            /// <summary>
            /// The event search variants extend Collection, for example
            /// cerberus/v2.3/events/by-object.
            /// </summary>
            public const string ByObject = Collection + "/by-object";
            public const string ByPrincipal = Collection + "/by-principal";
            public const string ByRole = Collection + "/by-role";
        }

        public static class Objects
        {
            public const string Collection = BasePath + "objects";
            public const string SearchByPrefix = Collection + "/search-by-prefix";
            public const string SearchChildren = Collection + "/search-children";
        }

        public static class OperationsGroups
        {
            public const string OperationsGroupsPath = CerberusPaths.BasePath + "operations-groups";
        }

        /// <summary>
        /// These are query-string keys, not path segments. Builders pass them to AppendToQuery
        /// along with the value.
        /// </summary>
        public static class Parameters
        {
            public const string Service = "service";
            public const string Role = "role";
            public const string Object = "object";
            public const string Name = "name";
            public const string PrincipalId = "principal-id";
            public const string PrincipalType = "principal-type";
            public const string IgnoreDeletedPrincipals = "ignore-deleted-principals";
            public const string CerberusTargetId = "cerberus-target-id";
            public const string CerberusTargetType = "cerberus-target-type";
            public const string ExternalTarget = "external-target-type";
            public const string Query = "query";
            public const string Take = "take";
            public const string Skip = "skip";
            public const string HierarchyLevel = "hierarchy-level";
            public const string ChildPrefix = "child-prefix";
            public const string PrincipalTypeRestrictions = "principal-type-restrictions";
            public const string Target = "target";
            public const string OperationsGroup = "operations-group";
            public const string StartDate = "start-date";
            public const string EndDate = "end-date";
        }

        public static class Permissions
        {
            public const string ForRole = CerberusPaths.BasePath + "permissions/role";
            public const string ForRoleBatch = CerberusPaths.BasePath + "permissions/role/batch";
            public const string ForPrincipal = CerberusPaths.BasePath + "permissions/principal";
            public const string ForPrincipalBatch = CerberusPaths.BasePath + "permissions/principal/batch";
            public const string ForPrincipalCumulative = CerberusPaths.BasePath + "permissions/principal/cumulative";
        }

        public static class Principals
        {
            public const string WithAssignments =
                CerberusPaths.BasePath + "principals/search-with-roles";

            public const string ByQuery =
                CerberusPaths.BasePath + "principals/search-by-query";

            public const string WithPermissions =
                CerberusPaths.BasePath + "principals/search-with-permissions";

            public const string WithPermittedObjects =
                CerberusPaths.BasePath + "principals/search-with-permitted-objects";

            public const string SearchWithRights =
                CerberusPaths.BasePath + "principals/search-in-service";

            public const string CountWithRights =
                CerberusPaths.BasePath + "principals/count-in-service";
        }
    }
}
