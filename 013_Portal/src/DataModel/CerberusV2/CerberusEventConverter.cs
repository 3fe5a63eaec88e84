/*
 * Reads polymorphic event JSON: it buffers the object, reads its Type, and deserializes into
 * PrincipalPermissionEvent, RolePermissionEvent or a plain CerberusEvent to match. It is
 * read-only; writing is left to default serialization.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.Common.Serialization.Json;

namespace Portal.DataModel.CerberusV2
{
    internal class CerberusEventConverter : JsonConverter<CerberusEvent>
    {
        /// <summary>
        /// With CanWrite false, Json.NET never calls WriteJson, so the throw is reached only by a
        /// direct call.
        /// </summary>
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, CerberusEvent value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override CerberusEvent ReadJson(JsonReader reader, Type objectType, CerberusEvent existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // The whole object is loaded first so Type can be read wherever it appears, then
            // replayed through CreateReader.
            var jObject = JObject.Load(reader);
            if (!jObject.TryGetEnum("Type", out CerberusEventType type))
            {
                throw new JsonSerializationException();
            }

            switch (type)
            {
                case CerberusEventType.CreatePrincipalPermission:
                case CerberusEventType.DeletePrincipalPermission:
                case CerberusEventType.UpdatePrincipalPermission:
                    // Parsing goes through Portal.Common.JsonSerializer.Instance, not the
                    // serializer passed in, so that instance's settings apply.
                    return Portal.Common.JsonSerializer.Instance.Deserialize<PrincipalPermissionEvent>(jObject.CreateReader());

                case CerberusEventType.CreateRolePermission:
                case CerberusEventType.DeleteRolePermission:
                case CerberusEventType.UpdateRolePermission:
                    return Portal.Common.JsonSerializer.Instance.Deserialize<RolePermissionEvent>(jObject.CreateReader());

                default:
                    return Portal.Common.JsonSerializer.Instance.Deserialize<CerberusEvent>(jObject.CreateReader());
            }
        }
    }
}
