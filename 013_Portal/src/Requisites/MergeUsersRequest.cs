/*
 * Holds two user ids, labelled primary and secondary, and two optional conflict-rule lists for
 * users and representatives, all fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace Portal.Requisites
{
    public class MergeUsersRequest
    {
        public MergeUsersRequest(Guid primaryUserId, Guid secondaryUserId,
            IList<ConflictRuleDescription> userRules = null, IList<ConflictRuleDescription> representativeRules = null)
        {
            PrimaryUserId = primaryUserId;
            SecondaryUserId = secondaryUserId;
            // An omitted rule list stays null; no empty list is substituted.
            RepresentativeRules = representativeRules;
            UserRules = userRules;
        }

        public Guid PrimaryUserId { get; }

        public Guid SecondaryUserId { get; }

        public IList<ConflictRuleDescription> UserRules { get; }

        public IList<ConflictRuleDescription> RepresentativeRules { get; }
    }
}
