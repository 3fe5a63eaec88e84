/*
 * Read-only converter that turns a JSON object into the ISubjectIdentity implementation named by
 * its "Type" field. It fills the single identifying value each kind carries: a session id, an API
 * key or a user GUID.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization.Json;

namespace Portal.DataModel.Cerberus.Utilities
{
    internal class SubjectIdentityJsonConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null is handled before loading because JObject.Load accepts only an object
            // token.
            if (reader.TokenType == JsonToken.Null)
                return null;

            var obj = JObject.Load(reader);
            if (obj == null)
                return null;

            // When TryGetEnum fails, the identity reads as null instead of throwing.
            if (!obj.TryGetEnum("Type", out IdentityType identityType, true))
                return null;

            switch (identityType)
            {
                case IdentityType.AuthSid:
                    // The session key is the literal "SessionId", not a nameof lookup, so it will
                    // not follow a property rename.
                    var sid = obj.GetStringOrNull("SessionId");

                    return new AuthSidIdentity
                    {
                        SessionId = sid,
                    };
                case IdentityType.ApiKey:
                    var key = obj.GetStringOrNull(nameof(ApiKeyIdentity.ApiKey));

                    return new ApiKeyIdentity
                    {
                        ApiKey = key
                    };
                case IdentityType.PortalUserId:
                    // UserId must hold a parsable GUID; a missing or malformed value makes
                    // Guid.Parse throw.
                    var userStringId = obj.GetStringOrNull(nameof(PortalUserIdentity.UserId));

                    return new PortalUserIdentity
                    {
                        UserId = Guid.Parse(userStringId),
                    };
                // Any other identity type throws ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException(nameof(identityType));
            }
        }
        
        public override bool CanConvert(Type objectType)
        {
            return typeof(ISubjectIdentity).IsAssignableFrom(objectType);
        }
    }
}
