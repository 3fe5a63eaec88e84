using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Portal.Client.Base.Helpers
{
    /// <summary>
    /// Reads and writes properties through their non-public accessors too, e.g. "{ get; private set; }".
    /// </summary>
    internal class NonPublicPropertiesResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (member is PropertyInfo propertyInfo)
            {
                property.Readable = propertyInfo.GetMethod != null;
                property.Writable = propertyInfo.SetMethod != null;
            }
            return property;
        }
    }
}
