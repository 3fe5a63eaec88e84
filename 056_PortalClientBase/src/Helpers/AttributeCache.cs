/*
 * Memoizes the custom attributes of each property, inherited ones included, in a process-wide
 * thread-safe dictionary, so reflection runs once per PropertyInfo.
 */
using System.Collections.Concurrent;
using System.Reflection;

namespace Portal.Client.Base.Helpers
{
    internal static class AttributeCache
    {
        private static readonly ConcurrentDictionary<PropertyInfo, object[]> Cache = new ConcurrentDictionary<PropertyInfo, object[]>();

        /// <summary>
        /// Under a race GetOrAdd may run the factory more than once, but only one array is stored
        /// and returned.
        /// </summary>
        public static object[] GetAttributes(PropertyInfo propertyInfo) =>
            Cache.GetOrAdd(propertyInfo, GetAttributesForProperty);

        private static object[] GetAttributesForProperty(PropertyInfo propertyInfo) =>
            propertyInfo.GetCustomAttributes(true);
    }
}
