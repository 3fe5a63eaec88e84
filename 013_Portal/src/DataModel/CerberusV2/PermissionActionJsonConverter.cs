/*
 * Reads an Action from a JSON object that must name exactly one of Operation or OperationsGroup,
 * and returns the matching subclass. Writing is disabled.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization;
using Portal.DataModel.Common.Serialization.Json;

namespace Portal.DataModel.CerberusV2
{
    /// <summary>
    ///     Конвертер, способный создавать соответствующие <see cref="Action" /> объекты из представления <see cref="JObject" />
    /// </summary>
    internal class PermissionActionJsonConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null is handled before JObject.Load, which accepts only an object token.
            if (reader.TokenType == JsonToken.Null)
                return null;

            var value = JObject.Load(reader);

            if (value == null)
                return null;

            var operation = value.GetStringOrNull("Operation");
            var operationGroup = value.GetStringOrNull("OperationsGroup");

            // An object with neither key, for example {}, is rejected rather than read as an empty
            // action.
            if (operation == null && operationGroup == null)
                throw new ArgumentOutOfRangeException("Action", "Any action isn't found");

            // Both keys together, such as {Operation: "x", OperationsGroup: "g"}, are ambiguous
            // and rejected.
            if (operation != null && operationGroup != null)
                throw new ArgumentOutOfRangeException("Action", "Multiple action definitions");

            // After the checks above, exactly one of the two values is non-null, so falling
            // through this test means a group.
            if (operation != null)
                return new OperationAction(operation);

            return new OperationsGroupAction(operationGroup);
        }

        public override bool CanConvert(Type objectType) => typeof(Action).IsAssignableFrom(objectType);
    }
}
