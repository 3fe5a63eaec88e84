/*
 * Holds two organization ids, labelled primary and secondary, and two optional conflict-rule
 * lists, one for organizations and one for representatives, all fixed at construction since the
 * properties are get-only.
 */
using System;
using System.Collections.Generic;

namespace Portal.Requisites
{
    public class MergeOrganizationsRequest
    {
        public MergeOrganizationsRequest(Guid primaryOrganizationId, Guid secondaryOrganizationId,
            IList<ConflictRuleDescription> organizationRules = null, IList<ConflictRuleDescription> representativeRules = null)
        {
            PrimaryOrganizationId = primaryOrganizationId;
            SecondaryOrganizationId = secondaryOrganizationId;
            // The lists are stored as given, so an omitted list stays null rather than becoming
            // empty.
            RepresentativeRules = representativeRules;
            OrganizationRules = organizationRules;
        }

        public Guid PrimaryOrganizationId { get; }

        public Guid SecondaryOrganizationId { get; }

        public IList<ConflictRuleDescription> OrganizationRules { get; }

        public IList<ConflictRuleDescription> RepresentativeRules { get; }
    }
}
