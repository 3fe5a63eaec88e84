/*
 * Read-only converter that picks the concrete constraint class for an IObjectsConstraints item
 * from its "type" field. Because CanWrite is false, the serializer never calls WriteJson.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization.Json;

namespace Portal.DataModel.Cerberus.Utilities
{
    internal class ObjectsConstraintsResponseConverter : JsonConverter
    {
        private const string TypeFieldName = "type";

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var obj = JObject.Load(reader);
            if (obj == null)
                return null;

            // When TryGetEnum fails, the item reads as null instead of raising an error.
            if (!obj.TryGetEnum(TypeFieldName, out ConstraintType constraintType, true))
                return null;

            switch (constraintType)
            {
                case ConstraintType.AuthMode:
                    // ToObject is called without the incoming serializer, so the caller's settings
                    // are not passed on; the attribute converters on AuthObjectsConstraints still
                    // apply.
                    return obj.ToObject<AuthObjectsConstraints>();
                // Any other parsed type throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(constraintType));
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(IObjectsConstraints).IsAssignableFrom(objectType);
        }
    }
}
