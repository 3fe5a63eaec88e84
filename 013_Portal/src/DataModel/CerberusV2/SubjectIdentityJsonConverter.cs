/*
 * Reads an ISubjectIdentity from a JSON object. Its Type picks the identity class, and the
 * matching field supplies the value: SessionId, ApiKey, UserId or AppId. Writing is disabled.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization;
using Portal.DataModel.Common.Serialization.Json;

namespace Portal.DataModel.CerberusV2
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
            // A JSON null becomes null before JObject.Load, which would reject a non-object token.
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jsonObject = JObject.Load(reader);

            if (jsonObject == null)
                return null;

            // A missing or unparsable Type yields null, while a parsed value that has no case
            // below throws.
            if (!jsonObject.TryGetEnum("Type", out IdentityType identityType))
                return null;

            switch (identityType)
            {
                case IdentityType.AuthSid:
                {
                    // The string is passed through as is, so if GetStringOrNull returns null, the
                    // identity holds null.
                    var sid = jsonObject.GetStringOrNull("SessionId");
                    return new AuthSidIdentity(sid);
                }
                case IdentityType.ApiKey:
                {
                    var apiKey = jsonObject.GetStringOrNull("ApiKey");
                    return new ApiKeyIdentity(apiKey);
                }
                case IdentityType.PortalUserId:
                {
                    var userId = jsonObject.GetStringOrNull("UserId");
                    // Guid.Parse throws on a null or malformed UserId, so a bad id fails the whole
                    // read instead of returning null.
                    return new PortalUserIdentity(Guid.Parse(userId));
                }
                case IdentityType.ApplicationId:
                {
                    var applicationId = jsonObject.GetStringOrNull("AppId");
                    return new PortalApplicationIdentity(Guid.Parse(applicationId));
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(identityType));
            }
        }

        public override bool CanConvert(Type objectType) => typeof(ISubjectIdentity).IsAssignableFrom(objectType);
    }
}
