/*
 * Holds the relative request paths and query-parameter names used for the API keys service. Each
 * resource path is a constant built from a base segment, a version segment and a resource name, so
 * Keys is "apikeys/v3.0/keys" and RevokeKey is "apikeys/v3.0/keys/revoke". The static methods add
 * an identifier segment to these paths. String identifiers are passed through
 * Uri.EscapeDataString, while Guid identifiers are formatted directly.
 */
using System;

namespace Portal.ApiKeys
{
    internal static class ApiKeysPaths
    {
        /// <summary>
        /// These names become query-string keys when the request factories call AppendToQuery and
        /// AppendToQueryMany.
        /// </summary>
        public const string ArchivedParameter = "archived";
        public const string NameParameter = "name";
        public const string PackageParameter = "package";
        public const string StatusParameter = "status";
        public const string ClaimParameter = "claim";
        public const string AttributeParameter = "attribute";
        public const string IdParameter = "id";
        public const string ApiScopeParameter = "apiScope";
        public const string OidcParameter = "oidc";
        public const string AttributesFilterParameter = "attributesFilter";
        public const string SkipParameter = "skip";
        public const string TakeParameter = "take";
        public const string Keys = BasePath + ApiVersion + KeysResource;
        public const string Clients = BasePath + ApiVersion + ClientsResource;
        public const string Claims = BasePath + ApiVersion + ClaimsResource;
        public const string Scopes = BasePath + ApiVersion + ScopesResource; 
        public const string ResolveKey = BasePath + ApiVersion + "resolve-key";
        public const string ResolveClient = BasePath + ApiVersion + "resolve-client";
        public const string SingleKey = Keys + "/key";
        public const string RevokeKey = Keys + "/revoke";
        public const string ClientsByKey = Clients + "/search-by-key";
        public const string ScopesBatch = Scopes + "/get-batch"; 

        #region Versioned

        /// <summary>
        /// This path uses "v1.4/" in place of ApiVersion, so the old key search goes to
        /// "apikeys/v1.4/keys" while every other path here is under v3.0.
        /// </summary>
        public const string SearchV1 = BasePath + "v1.4/" + KeysResource;

        #endregion

        /// <summary>
        /// C# resolves constants regardless of the order they appear in, so the public paths above
        /// can use these private pieces declared below them.
        /// </summary>
        private const string BasePath = "apikeys/";
        private const string ApiVersion = "v3.0/";
        private const string KeysResource = "keys";
        private const string ClientsResource = "clients";
        private const string ClaimsResource = "claims";
        private const string ScopesResource = "scopes";
        private const string AttributesResource = "attributes";

        /// <summary>
        /// Escaping keeps the name in a single segment. For example, Scope("read write") gives
        /// "apikeys/v3.0/scopes/read%20write", and a "/" in the name becomes "%2F".
        /// </summary>
        public static string Scope(string scope) => Scopes + $"/{Uri.EscapeDataString(scope)}";
        public static string Claim(string claim) => Claims + $"/{Uri.EscapeDataString(claim)}";
        /// <summary>
        /// The Guid uses its default hyphenated format, giving for example
        /// "apikeys/v3.0/clients/0f8fad5b-d9cb-469f-a165-70867728950e".
        /// </summary>
        public static string Client(Guid clientId) =>  $"{Clients}/{clientId}";
        /// <summary>
        /// The client sub-resource paths are built on Client(clientId), so they all share the same
        /// client prefix.
        /// </summary>
        public static string ClientClaims(Guid clientId) => $"{Client(clientId)}/claims";
        public static string ClientAttributes(Guid clientId) => $"{Client(clientId)}/attributes";
        public static string ClientOidcSettings(Guid clientId) => $"{Client(clientId)}/oidc/settings";
        public static string ClientOidcScopes(Guid clientId) => $"{Client(clientId)}/oidc/scopes";
        public static string ArchiveClient(Guid clientId) => $"{Client(clientId)}/archive";
        public static string RestoreClient(Guid clientId) => $"{Client(clientId)}/restore";
    }
}
