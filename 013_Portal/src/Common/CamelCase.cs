/*
 * Contract resolver that camel-cases JSON property names but keeps any explicit name given in a
 * JsonProperty attribute.
 */
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Portal.Common
{
    public class CamelCase : CamelCasePropertyNamesContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var jsonProperty = base.CreateProperty(member, memberSerialization);

            // Inherited attributes are searched too, and only the first one found is used. If the
            // base gives a null name, or the attribute name is empty, the camel-cased name stays;
            // otherwise ServiceStatistics, for example, keeps "StartDate" as written.
            var customProperty = member.GetCustomAttributes(typeof(JsonPropertyAttribute), true);
            if (customProperty.Any())
            {
                var attribute = customProperty[0] as JsonPropertyAttribute;
                if (jsonProperty.PropertyName != null && !string.IsNullOrEmpty(attribute.PropertyName))
                    jsonProperty.PropertyName = attribute.PropertyName;
            }

            return jsonProperty;
        }
    }
}
