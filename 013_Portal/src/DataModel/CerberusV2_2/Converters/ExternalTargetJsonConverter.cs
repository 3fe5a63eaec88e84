/*
 * Reads an IExternalTarget from JSON of the shape { id: { type, id } }, building a PandoraResource
 * from the inner Guid; lookups of Id ignore letter case. Unlike the CerberusV2
 * ExternalTargetJsonConverter, it reads no operation lists and answers missing data with null.
 * WriteJson throws NotSupportedException, but CanWrite is false, so Json.NET does not call it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization.Json;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource;
using System;

namespace Portal.DataModel.CerberusV2_2.Converters
{
    /// <summary>
    ///     Конвертер, способный создавать соответствующие <see cref="IExternalTarget" /> объекты из представления <see cref="JObject" />
    /// </summary>
    internal class ExternalTargetJsonConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jsonObject = JObject.Load(reader);

            if (jsonObject == null)
                return null;

            // A missing outer Id, or below it a Type that cannot be parsed, gives null.
            if (!jsonObject.TryGetValue("Id", StringComparison.OrdinalIgnoreCase, out var idToken))
                return null;

            var idObject = idToken.ToObject<JObject>();

            if (!idObject.TryGetEnum("Type", out ExternalTargetType externalTargetType))
                return null;

            switch (externalTargetType)
            {
                case ExternalTargetType.PandoraResource:
                {
                    if (idObject.TryGetValue("Id", StringComparison.OrdinalIgnoreCase, out var pandoraTokenId))
                    {
                        // ToObject<Guid> throws if the inner Id is not a valid Guid string.
                        var id = pandoraTokenId.ToObject<Guid>();
                        return new PandoraResource(new PandoraResourceId(id));
                    }

                    // A PandoraResource id without an inner Id returns null rather than throwing.
                    return null;
                }

                default:
                    throw new ArgumentOutOfRangeException(nameof(externalTargetType));
            }
        }

        /// <summary>
        /// Accepts any requested type.
        /// </summary>
        public override bool CanConvert(Type objectType) => true;
    }
}
