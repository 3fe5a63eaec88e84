/*
 * Composes the relative paths for authorizator calls. Object-scoped paths start with
 * authorizator/v1.1/{objectId}, and subject-scoped ones with
 * authorizator/v1.1/permissions/{subjectId}. Identifiers are inserted in their string form through
 * interpolation.
 */
using Portal.DataModel.Authorizator;

namespace Portal.Authorizator
{
    internal static class AuthorizatorPaths
    {
        public const string ApiVersion = "v1.1";
        public const string BasePath = "authorizator";
        /// <summary>
        /// The event feed paths sit outside BasePath and ApiVersion.
        /// </summary>
        public const string BindingEvent = "news/v1/binding";
        public const string ACLEvent = "news/v1/acl";

        /// <summary>
        /// Root for every object-scoped path, for example Object(o) gives authorizator/v1.1/{o}.
        /// </summary>
        public static string Object(Identifier objectId) => $"{BasePath}/{ApiVersion}/{objectId}";
        public static string Binding(Identifier objectId, Identifier containerId) => $"{Object(objectId)}/bindings/{containerId}";
        public static string Bindings(Identifier objectId) => $"{Object(objectId)}/bindings";
        public static string Permissions(Identifier objectId) => $"{Object(objectId)}/permissions";
        /// <summary>
        /// The object comes before the subject, for example Permission(o, s) gives
        /// authorizator/v1.1/{o}/permissions/{s}.
        /// </summary>
        public static string Permission(Identifier objectId, Identifier subjectId) => $"{Object(objectId)}/permissions/{subjectId}";
        public static string AdminPermissions(Identifier subjectId) => $"{BasePath}/{ApiVersion}/permissions/{subjectId}/admin";
        public static string AllAdminPermissions(Identifier subjectId) => $"{BasePath}/{ApiVersion}/permissions/{subjectId}/alladmin";
        public static string AllPermissions(Identifier subjectId) => $"{BasePath}/{ApiVersion}/permissions/{subjectId}";
        /// <summary>
        /// Spells out the same text as BasePath/ApiVersion/permissions, which is the prefix
        /// AllPermissions extends with a subject.
        /// </summary>
        public static string Permissions() => $"authorizator/v1.1/permissions";
        public static string Migration(Identifier objectId, Identifier newObjectId) => $"{Object(objectId)}/migrateTo/{newObjectId}";
        public static string Admins() => $"authorizator/v1.1/permissions/admins";
    }
}
