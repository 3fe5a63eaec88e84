using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Writes KeyIdentityType in lower camel case ("plain", "hash").
    /// </summary>
    internal class KeyIdentityTypeJsonConverter : StringEnumConverter
    {
        public KeyIdentityTypeJsonConverter() => NamingStrategy = new CamelCaseNamingStrategy();
    }
}
