/*
 * Holds the names of auxiliary requisites, each the "auxiliary/" prefix plus a suffix, and tags
 * every name with attributes for the entity kinds it applies to. The static constructor hands this
 * type to RequisiteNames.GetFromConstsOf once. Each getter then returns one of the per-kind name
 * lists from that cached result. GetGroupRequisites merges the user-group and organization-group
 * lists. Reading a constant does not run the static constructor, because constants are compiled
 * into the caller; the first getter call does.
 */
using System.Collections.Generic;
using System.Linq;

namespace Portal.Requisites
{
    public static class AuxiliaryRequisites
    {
        /// <summary>
        /// Built once in the static constructor and shared by every getter; nothing in this class
        /// reassigns it.
        /// </summary>
        private static readonly RequisiteNames requisiteNames;

        /// <summary>
        /// Every constant below begins with this prefix; for example, Version evaluates to
        /// "auxiliary/version".
        /// </summary>
        public const string CommonPrefix = "auxiliary/";

#region Requisites

#region Common: For all entities types

        /// <summary>
        /// Tagged for all five kinds: User, UserGroup, Representative, Organization and
        /// OrganizationGroup. The same holds for the other common names except OwnedByUser.
        /// </summary>
        [User]
        [UserGroup]
        [Representative]
        [Organization]
        [OrganizationGroup]
        public const string CreatedAt = CommonPrefix + "created-at";

        [Representative]
        [UserGroup]
        [OrganizationGroup]
        [User]
        [Organization]
        public const string CreatedByService = CommonPrefix + "created-by-service";

        [Organization]
        [User]
        [Representative]
        [UserGroup]
        [OrganizationGroup]
        public const string CreatedByUser = CommonPrefix + "created-by-user";

        /// <summary>
        /// Unlike the other common names, this one carries no Representative tag.
        /// </summary>
        [User]
        [UserGroup]
        [OrganizationGroup]
        [Organization]
        public const string OwnedByUser = CommonPrefix + "owned-by-user";

        [OrganizationGroup]
        [UserGroup]
        [User]
        [Organization]
        [Representative]
        public const string EditedAt = CommonPrefix + "edited-at";

        [User]
        [Representative]
        [Organization]
        [UserGroup]
        [OrganizationGroup]
        public const string TraceId = CommonPrefix + "trace-id";

#endregion Common

#region Users

        /// <summary>
        /// The stored name is "auxiliary/password-change-date", and only users are tagged with it.
        /// </summary>
        [User]
        public const string PasswordChangedDate = CommonPrefix + "password-change-date";

#endregion Users

#region Organizations, Users

        [User]
        [Organization]
        [Representative]
        [UserGroup]
        [OrganizationGroup]
        public const string EditedByService = CommonPrefix + "edited-by-service";

        [User]
        [Representative]
        [UserGroup]
        [OrganizationGroup]
        [Organization]
        public const string EditedByUser = CommonPrefix + "edited-by-user";

        [User]
        [Organization]
        [Representative]
        [UserGroup]
        [OrganizationGroup]
        public const string Version = CommonPrefix + "version";

        /// <summary>
        /// Deletion, restore and merge names from here to Groups are tagged only for User and
        /// Organization, except the three noted separately below.
        /// </summary>
        [User]
        [Organization]
        public const string IsDeleted = CommonPrefix + "is-deleted";

        [User]
        [Organization]
        public const string DeletedAt = CommonPrefix + "deleted-at";

        [User]
        [Organization]
        public const string DeletedByService = CommonPrefix + "deleted-by-service";

        [User]
        [Organization]
        public const string DeletedByUser = CommonPrefix + "deleted-by-user";

        /// <summary>
        /// UserDeleted and OrganizationDeleted are the only names tagged solely for Representative.
        /// </summary>
        [Representative]
        public const string UserDeleted = CommonPrefix + "user-deleted";

        [Representative]
        public const string OrganizationDeleted = CommonPrefix + "org-deleted";

        [User]
        [Organization]
        public const string RestoredAt = CommonPrefix + "restored-at";

        [User]
        [Organization]
        public const string RestoredByService = CommonPrefix + "restored-by-service";

        [Organization]
        [User]
        public const string RestoredByUser = CommonPrefix + "restored-by-user";

        [Organization]
        [User]
        public const string MergedTo = CommonPrefix + "merged-to";

        [Organization]
        [User]
        public const string MergedAt = CommonPrefix + "merged-at";

        [Organization]
        [User]
        public const string MergedByService = CommonPrefix + "merged-by-service";

        [User]
        [Organization]
        public const string MergedByUser = CommonPrefix + "merged-by-user";

        [Organization]
        [User]
        public const string MergedEntities = CommonPrefix + "merged-entities";

        /// <summary>
        /// Despite its region, this name is tagged for User and UserGroup, not for Organization.
        /// </summary>
        [User]
        [UserGroup]
        public const string MergedIncarnations = CommonPrefix + "merged-incarnations";

        [User]
        [Organization]
        public const string Groups = CommonPrefix + "groups";

#endregion Organizations, Users

#region Users, UserGroup

        /// <summary>
        /// Incarnation is tagged for UserGroup and User.
        /// </summary>
        [UserGroup]
        [User]
        public const string Incarnation = CommonPrefix + "incarnation";

#endregion Users, UserGroup

#endregion

        static AuxiliaryRequisites()
        {
            // Passes the type itself, so every const field declared above is available to
            // GetFromConstsOf.
            requisiteNames = RequisiteNames.GetFromConstsOf(typeof(AuxiliaryRequisites));
        }

        public static IEnumerable<string> GetUserRequisites()
        {
            return requisiteNames.UserRequisites;
        }

        public static IEnumerable<string> GetOrganizationRequisites()
        {
            return requisiteNames.OrganizationRequisites;
        }

        public static IEnumerable<string> GetRepresentativeRequisites()
        {
            return requisiteNames.RepresentativeRequisites;
        }

        /// <summary>
        /// No constant in this class carries [Collection].
        /// </summary>
        public static IEnumerable<string> GetCollectionRequisites()
        {
            return requisiteNames.CollectionRequisites;
        }

        public static IEnumerable<string> GetGroupRequisites()
        {
            // Union removes duplicates, so a name tagged for both group kinds, such as CreatedAt,
            // appears once.
            return requisiteNames.UserGroupRequisites.Union(requisiteNames.OrganizationGroupRequisites);
        }

        public static IEnumerable<string> GetUserGroupRequisites()
        {
            return requisiteNames.UserGroupRequisites;
        }

        public static IEnumerable<string> GetOrganizationGroupRequisites()
        {
            return requisiteNames.OrganizationGroupRequisites;
        }
    }
}
