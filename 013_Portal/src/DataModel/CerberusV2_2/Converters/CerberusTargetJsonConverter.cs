/*
 * Reads JSON into an ICerberusTarget: the "Type" value chooses whether a CerberusTargetObject or a
 * CerberusTargetRoles is built from the remaining properties. ReadJson loads the token as a
 * JObject, resolves the enum, then hands the object to ReadObject or ReadRole. Those look up their
 * properties by name, ignoring case, through TryGetEntityIgnoreCase. A missing type or a missing
 * required property yields null, and a type other than Object or Role throws.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Portal.DataModel.CerberusV2;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget;
using Portal.DataModel.Common.Serialization.Converters;
using Portal.DataModel.Common.Serialization.Json;
using Object = Portal.DataModel.CerberusV2.Object;
using CerberusTargetType = Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget.CerberusTargetType;

namespace Portal.DataModel.CerberusV2_2.Converters
{
    internal class CerberusTargetJsonConverter : ReadonlyJsonConverter
    {
        /// <summary>
        /// Matches the interface and every type assignable to it, so both concrete targets are
        /// routed through this reader.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return typeof(ICerberusTarget).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var json = JObject.Load(reader);
            if (json == null)
                return null;

            CerberusTargetType cerberusTargetType;
            // When TryGetEnum reports failure, the result is null rather than an error.
            if (!SerializationHelpers.TryGetEnum(json, "Type", out cerberusTargetType, true))
                return null;

            switch (cerberusTargetType)
            {
                case CerberusTargetType.Object:
                    return ReadObject(json);
                case CerberusTargetType.Role:
                    return ReadRole(json);
                // Reached for any enum value other than Object and Role.
                default:
                    throw new ArgumentOutOfRangeException(nameof(cerberusTargetType));
            }
        }

        private static CerberusTargetObject ReadObject(JObject jsonObject)
        {
            Object objectName;
            // The object name is required, and without it the whole target reads as null. The two
            // operation lists are optional: if absent they stay null, and the CerberusTargetObject
            // constructor replaces them with empty lists.
            if (!TryGetEntityIgnoreCase(jsonObject, "Object", out objectName))
                return null;
            List<string> allowedOperations;
            TryGetEntityIgnoreCase(jsonObject, "AllowedOperations", out allowedOperations);
            List<string> allowedOperationsGroups;
            TryGetEntityIgnoreCase(jsonObject, "AllowedOperationsGroups", out allowedOperationsGroups);
            return new CerberusTargetObject(objectName, allowedOperations, allowedOperationsGroups);
        }

        private static CerberusTargetRoles ReadRole(JObject jsonObject)
        {
            List<string> roles;
            // Roles is required. Example: Roles ["b","a"] gives a target whose Roles read a, b,
            // because the CerberusTargetRoles constructor sorts them.
            if (!TryGetEntityIgnoreCase(jsonObject, "Roles", out roles))
                return null;
            return new CerberusTargetRoles(roles);
        }

        private static bool TryGetEntityIgnoreCase<T>(JObject jsonObject, string name, out T value)
        {
            JToken cerberusTarget;
            // The lookup ignores case, so "roles" and "ROLES" both match. The token is converted
            // with its own ToObject<T>, not through the serializer passed to ReadJson.
            var has = jsonObject.TryGetValue(name, StringComparison.OrdinalIgnoreCase, out cerberusTarget);
            value = has ? cerberusTarget.ToObject<T>() : default(T);
            return has;
        }
    }
}
