/*
 * Builds the relative paths of the events endpoints that EventsRequestFactory requests. Every
 * constant is BasePath, then Version, then a resource segment. The methods append a slash and a
 * Guid to one of the feed constants.
 */
using System;

namespace Portal.Requisites
{
    internal static class EventsPaths
    {
        // ReSharper disable InconsistentNaming
        private const string BasePath = "news/";
        /// <summary>
        /// Both prefixes keep their trailing slash, so plain concatenation needs no separator; for
        /// example AllUsers becomes "news/v1/users".
        /// </summary>
        private const string Version = "v1/";
        public const string AllUsers = BasePath + Version + "users";
        public const string Representatives = BasePath + Version + "representatives";
        public const string AllUsersDetailed = BasePath + Version + "users/extended";
        public const string AllOrganizations = BasePath + Version + "organizations";
        public const string AllOrganizationsDetailed = BasePath + Version + "organizations/extended";
        public const string AllUserGroups = BasePath + Version + "users/groups";
        public const string AllUserGroupsDetailed = BasePath + Version + "users/groups/extended";
        public const string AllOrganizationGroups = BasePath + Version + "organizations/groups";
        public const string AllOrganizationGroupsDetailed = BasePath + Version + "organizations/groups/extended";
        public const string AllPermissionsEvents = BasePath + Version + "permissions";

        /// <summary>
        /// Snapshot paths sit beside the feed paths, for example "news/v1/users/snapshot".
        /// EventsRequestFactory sends them with SnapshotRequest parameters instead of EventsRequest
        /// ones.
        /// </summary>
        public const string UserSnapshot = BasePath + Version + "users/snapshot";
        public const string OrganizationSnapshot = BasePath + Version + "organizations/snapshot";
        public const string RepresentativeSnapshot = BasePath + Version + "representatives/snapshot";
        public const string UserGroupSnapshot = BasePath + Version + "users/groups/snapshot";
        public const string OrganizationGroupSnapshot = BasePath + Version + "organizations/groups/snapshot";
        // ReSharper restore InconsistentNaming

        public static string User(Guid userId)
        {
            // The Guid is concatenated in its default hyphenated lowercase form, giving
            // "news/v1/users/" followed by the 36-character id.
            return AllUsers + "/" + userId;
        }

        public static string Organization(Guid organizationId)
        {
            return AllOrganizations + "/" + organizationId;
        }

        public static string UserGroup(Guid userGroupId)
        {
            return AllUserGroups + "/" + userGroupId;
        }

        public static string OrganizationGroup(Guid organizationGroupId)
        {
            return AllOrganizationGroups + "/" + organizationGroupId;
        }

        public static string PermissionsEventsByUserId(Guid userId)
        {
            // Per-user permissions path, built on the same prefix: "news/v1/permissions/" followed
            // by the user id.
            return AllPermissionsEvents + "/" + userId;
        }
    }
}
