/*
 * Typed readers for JObject fields. Each lookup matches the field name without regard to case and
 * checks the token type before converting. A present field of the wrong type gives null or false
 * instead of a converted value.
 */
using System;
using Newtonsoft.Json.Linq;
using Kontur.Utilities;


namespace Portal.DataModel.Common.Serialization.Json
{
    internal static class SerializationHelpers
    {
        public static string GetStringOrNull(this JObject jObject, string fieldName)
        {
            // Only String tokens count, so a number or a JSON null under this name also yields
            // null.
            return jObject.TryGetValue(fieldName, StringComparison.OrdinalIgnoreCase, out var field)
                   && field.Type == JTokenType.String
                       ? field.ToString()
                       : null;
        }
        
        public static bool? GetBooleanOrNull(this JObject jObject, string fieldName)
        {
            if(!jObject.TryGetValue(fieldName, StringComparison.OrdinalIgnoreCase, out var field))
                return false;
            
            if(field.Type != JTokenType.Boolean)
                return null;

            return field.ToObject<bool>();
        }

        public static T[] GetArrayOrNull<T>(this JObject jObject, string fieldName)
        {
            if (!jObject.TryGetValue(fieldName, StringComparison.OrdinalIgnoreCase, out var field))
                return null;

            if (field.Type != JTokenType.Array)
                return null;

            // Only the outer token is checked to be an array; an element that cannot convert to T
            // makes ToObject throw.
            return field.ToObject<T[]>();
        }

        public static bool TryGetEnum<T>(this JObject jObject, string fieldName, out T result, bool ignoreCase = false)
            where T : struct
        {
            result = default(T);
            // The field name is always matched ignoring case, while ignoreCase is only passed on
            // to the parse of the value.
            if (!jObject.TryGetValue(fieldName, StringComparison.OrdinalIgnoreCase, out var field))
                return false;

            if (field.Type != JTokenType.String)
                return false;

            return Enum<T>.TryParse(field.ToString(), out result, ignoreCase);
        }
    }
}
