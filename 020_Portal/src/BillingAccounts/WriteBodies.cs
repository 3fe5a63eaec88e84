/*
 * Internal bodies for billing account writes, each carrying optional validation policies to skip.
 * SerializableWriteParameters pairs the policies with a PatchContent and CreateRequest with a full
 * requisites map. DeleteRequest and RestoreRequest carry only the policies.
 */
using System.Collections.Generic;

namespace Portal.BillingAccounts
{
    internal class SerializableWriteParameters
    {
        public SerializableWriteParameters(PatchContent content) => Content = content;

        public PatchContent Content { get; }

        /// <summary>
        /// Settable after construction, unlike the other bodies here, whose policies are fixed by
        /// their constructors.
        /// </summary>
        public PropsPolicyType[] SkipValidationPolicies { get; set; }
    }

    internal class CreateRequest
    {
        public CreateRequest(Dictionary<string, string> requisites, PropsPolicyType[] skipValidationPolicies)
        {
            Requisites = requisites;
            SkipValidationPolicies = skipValidationPolicies;
        }

        public Dictionary<string, string> Requisites { get; }

        public PropsPolicyType[] SkipValidationPolicies { get; }
    }

    internal class DeleteRequest
    {
        public DeleteRequest(PropsPolicyType[] skipValidationPolicies) => SkipValidationPolicies = skipValidationPolicies;

        public PropsPolicyType[] SkipValidationPolicies { get; }
    }

    internal class RestoreRequest
    {
        public RestoreRequest(PropsPolicyType[] skipValidationPolicies) => SkipValidationPolicies = skipValidationPolicies;

        public PropsPolicyType[] SkipValidationPolicies { get; }
    }
}
