/*
 * Three ISubjectIdentity kinds, used as the SubjectIdentity of subject access checks: an API key,
 * an auth session id and a portal user Guid. Each reports a fixed Type through a getter. Each also
 * has a parameterless constructor, so the value can be set later through its property.
 */
using System;

namespace Portal.DataModel.Cerberus
{
    public class ApiKeyIdentity : ISubjectIdentity
    {
        public ApiKeyIdentity()
        {
        }

        [Obsolete("Use ApiKeyIdentity(string apiKey) instead")]
        public ApiKeyIdentity(Guid apiKey) : this(apiKey.ToString())
        {
        }

        public ApiKeyIdentity(string apiKey)
        {
            ApiKey = apiKey;
        }

        public IdentityType Type => IdentityType.ApiKey;

        public string ApiKey { get; set; }
    }

    public class AuthSidIdentity : ISubjectIdentity
    {
        public AuthSidIdentity()
        {
        }

        public AuthSidIdentity(string sessionId)
        {
            SessionId = sessionId;
        }

        public string SessionId { get; set; }

        public IdentityType Type => IdentityType.AuthSid;
    }

    public class PortalUserIdentity : ISubjectIdentity
    {
        public PortalUserIdentity()
        {
        }

        public PortalUserIdentity(Guid userId)
        {
            UserId = userId;
        }

        public Guid UserId { get; set; }

        public IdentityType Type => IdentityType.PortalUserId;
    }
}
