/*
 * Version reply holding a commit hash, which ToString returns.
 */
using Newtonsoft.Json;

namespace Portal.Common
{
    public class VersionResponse
    {
        [JsonProperty(PropertyName = "CommitHash")]
        public string CommitHash { get; set; }

        public override string ToString() => CommitHash;
    }
}
