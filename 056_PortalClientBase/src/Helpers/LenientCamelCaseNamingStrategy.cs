using Newtonsoft.Json.Serialization;

namespace Portal.Client.Base.Helpers
{
    /// <summary>
    /// camelCase for names that carry no explicit name of their own; explicit names are kept as written.
    /// </summary>
    internal class LenientCamelCaseNamingStrategy : CamelCaseNamingStrategy
    {
        public LenientCamelCaseNamingStrategy()
        {
            OverrideSpecifiedNames = false;
        }
    }
}
