/*
 * Reads an IExternalTarget from a JSON object whose Id is itself an object carrying a Type and an
 * Id. Only PandoraResource targets are built. The expected shape is { id: { type, id },
 * allowedOperations: [...], allowedOperationsGroups: [...] }, and key lookups ignore letter case.
 * Writing is disabled, so default serialization applies on output.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization;
using Portal.DataModel.Common.Serialization.Json;

namespace Portal.DataModel.CerberusV2
{
    /// <summary>
    ///     Конвертер, способный создавать соответствующие <see cref="IExternalTarget" /> объекты из представления <see cref="JObject" />
    /// </summary>
    [Obsolete("Используйте модуль " + nameof(Portal) + "." + nameof(DataModel) + "." + nameof(CerberusV2_2))]
    public class ExternalTargetJsonConverter : JsonConverter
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

            // A missing outer Id, or an inner Type that cannot be parsed below, yields null
            // instead of an error.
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
                        var id = pandoraTokenId.ToObject<Guid>();
                        // The two operation lists sit on the outer object beside Id, not inside
                        // it. When a list is absent, TryGetValue leaves the token null, the ?.
                        // operator keeps the list null, and PandoraResource then replaces that
                        // null with an empty list.
                        jsonObject.TryGetValue("AllowedOperations", StringComparison.OrdinalIgnoreCase, out var allowedOperationsObject);
                        jsonObject.TryGetValue("AllowedOperationsGroups", StringComparison.OrdinalIgnoreCase, out var allowedOperationsGroupsObject);
                        var allowedOperations = allowedOperationsObject?.ToObject<List<string>>();
                        var allowedOperationsGroups = allowedOperationsGroupsObject?.ToObject<List<string>>();
                        return new PandoraResource(new PandoraResourceId(id), allowedOperations, allowedOperationsGroups);
                    }

                    // A PandoraResource id object that lacks its own Id is rejected with an
                    // exception.
                    throw new ArgumentOutOfRangeException(nameof(externalTargetType));
                }

                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(externalTargetType));
                }
            }
        }

        public override bool CanConvert(Type objectType) => typeof(IExternalTargetId).IsAssignableFrom(objectType);
    }
}
