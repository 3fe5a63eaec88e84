/*
 * Reads an IViolation by choosing the concrete class from the JSON Type, then filling its
 * remaining properties from the same JSON. Three violation types are handled, and writing is
 * disabled.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization.Json;
using System;

namespace Portal.DataModel.CerberusV2
{
    /// <summary>
    ///     Конвертер, создающий объекты из представления <see cref="JObject" />
    /// </summary>
    internal class ViolationJsonConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jsonObject = JObject.Load(reader);

            if (jsonObject == null)
                return null;

            // No parsable Type gives null; a parsed type not listed below throws.
            if (!jsonObject.TryGetEnum("Type", out ViolationType violationType))
                return null;

            IViolation violation;
            switch (violationType)
            {
                case ViolationType.NotAllowedAuthenticationMethod:
                    violation = new NotAllowedAuthenticationMethodViolation();
                    break;
                case ViolationType.SingleFactorAuthentication:
                    violation = new SingleFactorAuthenticationViolation();
                    break;
                case ViolationType.InsufficientPasswordStrength:
                    violation = new InsufficientPasswordStrengthViolation();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(violationType));
            }

            // JObject.Load consumed the original reader, so a fresh reader over the loaded object
            // feeds Populate. Populate then sets the new instance's properties using the caller's
            // serializer settings.
            serializer.Populate(jsonObject.CreateReader(), violation);

            return violation;
        }

        public override bool CanConvert(Type objectType) => typeof(IViolation).IsAssignableFrom(objectType);
    }
}
