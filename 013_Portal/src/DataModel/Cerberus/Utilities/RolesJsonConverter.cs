/*
 * Read-only converter that builds a concrete role from a JSON object according to its "Type"
 * field. It copies Service, Name and Description, looked up by their property names.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization.Json;

namespace Portal.DataModel.Cerberus.Utilities
{
    internal class RolesJsonConverter : JsonConverter
    {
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

            // When TryGetEnum fails, the role reads as null instead of raising an error.
            if (!obj.TryGetEnum("Type", out RolesType rolesType, false))
                return null;

            // Lookups use BaseRole's property names via nameof, so renaming those properties
            // changes the JSON keys this converter expects.
            var serviceName = obj.GetStringOrNull(nameof(BaseRole.Service));
            var name = obj.GetStringOrNull(nameof(BaseRole.Name));
            var description = obj.GetStringOrNull(nameof(BaseRole.Description));

            switch (rolesType)
            {
                // List is the only type handled and produces a Role; every other parsed value
                // throws ArgumentOutOfRangeException.
                case RolesType.List:
                    return new Role
                    {
                        Service = serviceName,
                        Name = name,
                        Description = description,
                    };
                default:
                    throw new ArgumentOutOfRangeException(nameof(rolesType));
            }
        }
        
        public override bool CanConvert(Type objectType)
        {
            return typeof(BaseRole).IsAssignableFrom(objectType);
        }
    }
}
