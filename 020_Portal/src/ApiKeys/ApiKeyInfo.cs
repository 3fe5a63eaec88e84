using System.Collections.Generic;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Contains data about the api key (and service that owns it) that could be transfered via http.
    /// </summary>
    public class ApiKeyInfo
    {
        /// <summary>
        /// Name of service that owns the api key.
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// A set, so the same claim is never stored twice; it may be null when nothing was
        /// assigned.
        /// </summary>
        public HashSet<string> Claims { get; set; }
    }
}
