/*
 * Reads an ICerberusTargetId from a JSON object whose Type selects the id class. Only Object
 * targets are built, from their Id value. CanWrite is false, so Json.NET never calls WriteJson and
 * writes these ids with its usual serialization.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization;
using Portal.DataModel.Common.Serialization.Json;

namespace Portal.DataModel.CerberusV2
{
    /// <summary>
    ///     Конвертер, способный создавать соответствующие <see cref="ICerberusTargetId"/> объекты из представления <see cref="JObject"/>
    /// </summary>
    /// <remarks>
    ///     Используется в случаях, когда идентификатор записан в формате целевого объекта
    /// <code>{ ...,
    ///     targetId: { type: "Object", id: "name"},
    /// ... }</code>
    ///     </remarks>
    [Obsolete("Используйте модуль " + nameof(Portal) + "." + nameof(DataModel) + "." + nameof(CerberusV2_2))]
    public class CerberusTargetIdJsonConverter : JsonConverter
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

            // A missing or unparsable Type yields null rather than an error.
            if (!jsonObject.TryGetEnum("Type", out CerberusTargetType externalTargetType))
                return null;

            switch (externalTargetType)
            {
                case CerberusTargetType.Object:
                {
                    // The Id key matches in any letter case, so both "id" and "ID" are found.
                    if (jsonObject.TryGetValue("Id", StringComparison.OrdinalIgnoreCase, out var nameToken))
                    {
                        // Object carries a JsonConverter attribute, so a string such as "/a/b" is
                        // parsed here by Object.FromString into the segments a and b.
                        var id = nameToken.ToObject<Object>();
                        return new CerberusObjectId(id);
                    }

                    // A Type of Object with no Id is an error, not a null result.
                    throw new ArgumentOutOfRangeException(nameof(externalTargetType));
                }

                default:
                {
                    throw new ArgumentOutOfRangeException(nameof(externalTargetType));
                }
            }
        }

        public override bool CanConvert(Type objectType) => typeof(ICerberusTargetId).IsAssignableFrom(objectType);
    }
}
