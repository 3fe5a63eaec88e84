/*
 * Builds relative request paths for the v1.6 access-control API as plain strings, which the
 * request factories pass to their request builders. Constant segments and parameter names are
 * joined into fixed paths at compile time. Static methods splice caller-supplied service, role,
 * principal-type and constraint-type values between those segments. Most service-scoped paths go
 * through ServiceByName, so services/{service} is the common prefix for that service's roles,
 * operations, admins, objects, principals and constraints. Caller values are inserted as given:
 * service billing yields cerberus/v1.6/services/billing.
 */
using System;
using System.Text;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    internal class CerberusPaths
    {
        #region Segments

        /// <summary>
        /// Action segments appended directly to BasePath for the three check endpoints.
        /// </summary>
        public const string CheckAccessSegment     = "check-access";
        public const string CheckOperationsSegment = "check-operations";
        public const string CheckObjectsSegment    = "check-objects";

        public const string ServicesSegment            = "services";
        public const string AdminsSegment              = "admins";
        public const string OperationsSegment          = "operations";
        public const string RolesSegment               = "roles";
        public const string ConstraintsSegment         = "constraints";
        public const string PermissionsSegment         = "permissions";
        public const string ObjectsSegment             = "objects";
        public const string PrincipalsSegment          = "principals";
        public const string OperationsGroupsSegment    = "operations-groups";

        public const string ByNameSegment = "by-name";

        /// <summary>
        /// Query parameter names. The request factories pass the same keys to AppendToQuery as
        /// string literals, so renaming a constant here does not change those requests.
        /// </summary>
        public const string ServiceParameterName      = "service";
        public const string RoleParameterName         = "role";
        public const string TakeParameterName         = "take";
        public const string SkipParameterName         = "skip";
        public const string ObjectNameParameterName   = "object-name";
        public const string PrincipalIdParameterName  = "principal-id";
        public const string PrincipalTypeParameterName = "principal-type";
        public const string ObjectParameterName       = "object";
        public const string OperationsGroupParameterName   = "operations-group";
        public const string OperationParameterName    = "operation";
        public const string QueryParameterName        = "query";
        public const string TargetParameterName       = "target";

        #endregion

        /// <summary>
        /// Relative root of every path in this class, with no leading slash. The trailing slash
        /// lets segments be appended directly: BasePath + "services" gives cerberus/v1.6/services.
        /// </summary>
        public const string BasePath = "cerberus/v1.6/";

        /// <summary>
        /// Resolves to cerberus/v1.6/operations-groups. OperationsGroupsRequestsFactory uses this
        /// one path for every verb and puts identifiers in the query or the body.
        /// </summary>
        public const string OperationsGroups = BasePath + OperationsGroupsSegment;
        private const string ApiVersion      = "v1.6";
        private const string Delimiter       = "/";
        private const string Prefix          = "cerberus";

        /// <summary>
        /// The principal search paths are constants built from Principals. For example,
        /// SearchPrincipalsWithRoles is cerberus/v1.6/principals/search-with-roles.
        /// </summary>
        public const string Principals                        = BasePath + PrincipalsSegment;
        public const string SearchPrincipalsWithRoles         = Principals + "/search-with-roles";
        public const string SearchPrincipalsWithPermissions   = Principals + "/search-with-permissions";
        public const string SearchPrincipalByPermittedObjects = Principals + "/search-with-permitted-objects";

        #region Auth

        /// <summary>
        /// Computed properties rather than constants, but each one returns the same concatenation
        /// on every read.
        /// </summary>
        public static string CheckAccess     => BasePath + CheckAccessSegment;
        public static string CheckOperations => BasePath + CheckOperationsSegment;
        public static string CheckObjects    => BasePath + CheckObjectsSegment;

        #endregion

        #region Services

        /// <summary>
        /// Get, add, patch and delete all resolve to the same resource path; only the HTTP verb
        /// chosen by the caller tells them apart.
        /// </summary>
        public static string GetService(string serviceName)    => ServiceByName(serviceName);
        public static string GetServicesList                   => BasePath + ServicesSegment;
        public static string AddService(string serviceName)    => ServiceByName(serviceName);
        public static string PatchService(string serviceName)  => ServiceByName(serviceName);
        public static string DeleteService(string serviceName) => ServiceByName(serviceName);

        /// <summary>
        /// Nests under the service's operations collection: ("billing", "read") gives
        /// cerberus/v1.6/services/billing/operations/read.
        /// </summary>
        public static string OperationByName(string serviceName, string operationName) =>
            $"{ServiceOperations(serviceName)}/{operationName}";

        /// <summary>
        /// Shared root for the service-scoped paths. overrideBasePath replaces the cerberus/v1.6/
        /// prefix, and it must end with a slash because none is inserted before the services
        /// segment.
        /// </summary>
        private static string ServiceByName(string serviceName, string overrideBasePath = BasePath) =>
            $"{overrideBasePath}{ServicesSegment}/{serviceName}";

        public static string ServiceOperations(string serviceName) => $"{ServiceByName(serviceName)}/{OperationsSegment}";
        public static string ServiceAdmins(string serviceName)     => $"{ServiceByName(serviceName)}/{AdminsSegment}";

        #endregion

        #region Roles

        public static string GetRole(string serviceName, string roleName)    => RoleInServiceByName(serviceName, roleName);
        public static string GetServiceRoles(string serviceName)             => $"{ServiceByName(serviceName)}/{RolesSegment}";
        public static string AddRole(string serviceName, string roleName)    => RoleInServiceByName(serviceName, roleName);
        public static string PatchRole(string serviceName, string roleName)  => RoleInServiceByName(serviceName, roleName);
        public static string DeleteRole(string serviceName, string roleName) => RoleInServiceByName(serviceName, roleName);

        /// <summary>
        /// ("billing", "viewer") gives cerberus/v1.6/services/billing/roles/viewer.
        /// overrideBasePath is passed through unchanged to ServiceByName.
        /// </summary>
        private static string RoleInServiceByName(string serviceName, string roleName, string overrideBasePath = BasePath) =>
            $"{ServiceByName(serviceName, overrideBasePath)}/{RolesSegment}/{roleName}";

        #endregion

        #region Permissions

        /// <summary>
        /// Role permissions are addressed by role name at the top level, not under a service.
        /// PermissionsRequestsFactory sends the service separately as a query parameter.
        /// </summary>
        public static string RolePermissionsPath(string roleName) => $"{BasePath}{RolesSegment}/{roleName}/{PermissionsSegment}";

        /// <summary>
        /// The lowercased enum member name becomes a path level, so renaming a PrincipalType member
        /// changes the URL.
        /// </summary>
        public static string PrincipalPermissionsPath(PrincipalType type) => $"{BasePath}{PrincipalsSegment}/{type.ToString().ToLowerInvariant()}/{PermissionsSegment}";

        /// <summary>
        /// Same shape as PrincipalPermissionsPath, except the last level is cumulative-permissions.
        /// </summary>
        public static string PrincipalCumulativePermissionsPath(PrincipalType type) => $"{BasePath}{PrincipalsSegment}/{type.ToString().ToLowerInvariant()}/cumulative-{PermissionsSegment}";

        /// <summary>
        /// Yields cerberus/v1.6/principals/permissions-batch. The batch paths carry no principal or
        /// role; those travel in the request body.
        /// </summary>
        public static string BatchPrincipalPermissionsPath() => $"{BasePath}{PrincipalsSegment}/{PermissionsSegment}-batch";

        public static string BatchRolePermissionsPath() => $"{BasePath}{RolesSegment}/{PermissionsSegment}-batch";

        #endregion

        #region Constraints

        /// <summary>
        /// Chooses the root by area: a whole-service area uses the service path, any other area
        /// uses the role path. /constraints is then appended. Service billing with role viewer
        /// gives cerberus/v1.6/services/billing/roles/viewer/constraints.
        /// </summary>
        public static string AllConstraints(ServiceArea area)
        {
            var builder = new StringBuilder();
            builder.Append(
                              area.IsWholeService
                                  ? ServiceByName(area.ServiceName)
                                  : RoleInServiceByName(area.ServiceName, area.RoleName)
                          ).Append(Delimiter).Append(ConstraintsSegment);
            return builder.ToString();
        }

        // POST   {service}/roles/{role}/constraints/{type}
        // DELETE {service}/roles/{role}/constraints/{type}
        public static string Constraint(ServiceArea       area,
                                        ConstraintType constraintType)
        {
            // The lowercased enum name becomes the final path level, so Constraint(area, type)
            // equals AllConstraints(area) followed by /{type}.
            var typeAsString = constraintType.ToString().ToLowerInvariant();
            return AllConstraints(area) + Delimiter + typeAsString;
        }

        #endregion
        
        #region Objects

        /// <summary>
        /// The object name is not part of this path; ObjectsRequestsFactory sends it as the
        /// object-name query parameter.
        /// </summary>
        public static string GetObjectByName(string serviceName) => $"{ServiceByName(serviceName)}/{ObjectsSegment}/{ByNameSegment}";

        public static string ServiceObjects(string serviceName) => $"{ServiceByName(serviceName)}/{ObjectsSegment}";

        /// <summary>
        /// Same path as ServiceObjects; creating an object differs from listing only by the verb.
        /// </summary>
        public static string AddObject(string serviceName) => $"{ServiceByName(serviceName)}/{ObjectsSegment}";

        #endregion

        public static string PrincipalsInService(string service) => $"{ServiceByName(service)}/{PrincipalsSegment}";

        /// <summary>
        /// Gives cerberus/v1.6/principals/{type}/roles, with the principal type lowercased.
        /// </summary>
        public static string PrincipalRoles(PrincipalType type) => $"{BasePath}{PrincipalsSegment}/{type.ToString().ToLowerInvariant()}/{RolesSegment}";
    }
}
