/*
 * Caches the result of Type.GetProperties per type, covering public instance and static
 * properties, so repeated lookups skip reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Portal.Client.Base.Helpers
{
    public static class PropertyCache
    {
        private static readonly ConcurrentDictionary<Type, PropertyInfo[]> Cache =
            new ConcurrentDictionary<Type, PropertyInfo[]>();
        
        /// <summary>
        /// The cached array is shared by all callers, so it must not be modified.
        /// </summary>
        public static PropertyInfo[] GetProperties(Type type) =>
            Cache.GetOrAdd(type, GetPropertiesInternal);

        private static PropertyInfo[] GetPropertiesInternal(Type type) =>
            type.GetProperties();
    }
}
