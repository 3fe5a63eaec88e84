/*
 * Holds the candidate matches for a resolved address, serialized under the JSON key Candidates.
 */
using Newtonsoft.Json;

namespace Portal.Addresses
{
    public class ResolveResult
    {
        /// <summary>
        /// Список кандидатов
        /// </summary>
        [JsonProperty("Candidates")]
        public Candidate[] Candidates { get; set; }
    }
}
