/*
 * Describes a client: its identity, package, archive flag, claims, string attributes, OpenID
 * settings and two scope lists.
 */
using System;
using System.Collections.Generic;
using Portal.Common;

namespace Portal.ApiKeys
{
    public class ClientInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Package { get; set; }

        public bool IsArchived { get; set; }

        /// <summary>
        /// A set, so each claim name is held at most once.
        /// </summary>
        public HashSet<string> Claims { get; set; }

        public Dictionary<string, string> Attributes { get; set; }

        /// <summary>
        /// Code that uses this property gets an obsolete warning pointing to OpenIdSettings.
        /// </summary>
        [Obsolete("Use OpenIdSettings instead")]
        public Dictionary<string, string> OidcSettings { get; set; }

        public OpenIdSettings OpenIdSettings { get; set; }

        public string[] ApiScopes { get; set; }

        public string[] Scopes { get; set; }
    }
}
