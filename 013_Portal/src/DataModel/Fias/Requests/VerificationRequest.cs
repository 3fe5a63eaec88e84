/*
 * Verifies a batch of addresses given part by part. Every option is nullable, so an unset option
 * can be told apart from false.
 */
using Portal.DataModel.Fias.Entitites;
using System;

namespace Portal.DataModel.Fias.Requests
{
    public class VerificationRequest
    {
        public VerifiableStructuredAddress[] Addresses { get; set; }
        public bool? Actual { get; set; }
        public DateTime? Version { get; set; }
        public bool? DirectParent { get; set; }

        /// <summary>
        /// Search closest candidate.
        /// </summary>
        public bool? Search { get; set; }

        /// <summary>
        /// Return division conversion
        /// </summary>
        public DivisionType? Division { get; set; }

        public FiasSchema? Schema { get; set; }
        /// <summary>
        /// Lists levels as an array, like SuggestUnknownLevel in the search requests; null leaves
        /// it unset.
        /// </summary>
        public AddressObjectLevel[] VerifyUnknownLevel { get; set; }
    }
}
