/*
 * Reads a field or property value through a compiled delegate that is built once per MemberInfo
 * and cached process-wide, avoiding repeated reflection calls.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Portal.Client.Base.Helpers
{
    internal static class MemberInfoGetterCache
    {
        private static readonly ConcurrentDictionary<MemberInfo, Func<object, object>> Cache = 
            new ConcurrentDictionary<MemberInfo, Func<object, object>>();

        public static object GetValue(MemberInfo memberInfo, object instance)
        {
            // Under a race the delegate may be compiled more than once, but later calls reuse the
            // stored one.
            var getter = Cache.GetOrAdd(memberInfo, CreateGetterFunc);
            return getter(instance);
        }

        private static Func<object, object> CreateGetterFunc(MemberInfo memberInfo) =>
            ReflectionHelper.CreateMemberGetter(memberInfo);
    }
}
