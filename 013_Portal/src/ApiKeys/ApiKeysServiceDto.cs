/*
 * Two request shapes for API keys: one creates a key with a service name, claims and owner
 * details; the other resolves a key.
 */
using System;
using Portal.Common;

namespace Portal.ApiKeys
{
    public class CreateApiKeyRequest
    {
        public Guid ApiKey { get; set; }
        public string ServiceName { get; set; }
        public string[] Claims { get; set; }
        public string Team { get; set; }
        public string Responsible { get; set; }
    }

    public class ResolveApiKeyRequest
    {
        public ResolveApiKeyRequest(Guid apiKey)
        {
            ApiKey = apiKey;
        }

        public Guid ApiKey { get; }
    }
}
