/*
 * Response shapes for merging entities and for access checks. A MergeConflict pairs one requisite
 * name with differing primary and secondary values. A RepresentativeConflict groups such conflicts
 * for a pair of user and organization ids on each side. The user and organization variants each
 * carry an obsolete flat list next to the grouped RepresentativeConflictsEx.
 */
using System;
using System.Collections.Generic;

namespace Portal.Requisites
{
    public class EntityMergeConflicts
    {
        public IList<MergeConflict> EntityConflicts { get; set; }
        public IList<RepresentativeConflict> RepresentativeConflicts { get; set; }
    }

    public class MergeConflict
    {
        public string RequisiteName { get; set; }
        public string PrimaryValue { get; set; }
        public string SecondaryValue { get; set; }
    }

    public class OrganizationsMergeConflicts
    {
        public IList<MergeConflict> OrganizationConflicts { get; set; }

        [Obsolete("Устарело, используйте RepresentativeConflictsEx")]
        public IList<MergeConflict> RepresentativeConflicts { get; set; }

        /// <summary>
        /// Grouped by representative, with the user and organization ids on both sides, unlike the
        /// flat obsolete list.
        /// </summary>
        public IList<RepresentativeConflict> RepresentativeConflictsEx { get; set; }
    }

    public class RepresentativeConflict
    {
        public Guid PrimaryUserId { get; set; }
        public Guid SecondaryUserId { get; set; }
        public Guid PrimaryOrganizationId { get; set; }
        public Guid SecondaryOrganizationId { get; set; }
        public IList<MergeConflict> ConflictedRequisites { get; set; }
    }

    public class UsersMergeConflicts
    {
        public IList<MergeConflict> UserConflicts { get; set; }

        [Obsolete("Устарело, используйте RepresentativeConflictsEx")]
        public IList<MergeConflict> RepresentativeConflicts { get; set; }

        /// <summary>
        /// Same grouped form as in OrganizationsMergeConflicts.
        /// </summary>
        public IList<RepresentativeConflict> RepresentativeConflictsEx { get; set; }
    }

    public class PatchRejectedResponse
    {
        public Requisites Requisites { get; set; }
    }

    public class AccessLevelResponse
    {
        public AccessLevel AccessLevel { get; set; }
    }
}
