/*
 * Reflection helpers that read member values from an object whose type is known only at runtime.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;


namespace Portal.Client.Base.Helpers
{
    internal static class ReflectionHelper
    {
        /// <summary>
        /// Builds and compiles an expression equivalent to instance =&gt;
        /// (object)((DeclaringType)instance).Member, so later reads run as ordinary code.
        /// </summary>
        public static Func<object, object> CreateMemberGetter(this MemberInfo memberInfo)
        {
            var instance = Expression.Parameter(typeof(object), "p1");
            // The parameter is cast to the declaring type, the member is read by name, and the
            // result is boxed, so an int property comes back as a boxed int.
            var memberValue = Expression.Convert(Expression.PropertyOrField(Expression.Convert(instance, memberInfo.DeclaringType),
                memberInfo.Name), typeof(object));
            var lambda = Expression.Lambda<Func<object, object>>(memberValue, instance);
            return lambda.Compile();
        }

        internal static object GetInstanceFieldOrProperty(Type type, object instance, string fieldName)
        {
            var field = type.GetField(fieldName,
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            var property = type.GetProperty(fieldName,
                BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            
            // A field is tried first, and a same-named property is read only if there is no such
            // field or the field holds null.
            object result = field?.GetValue(instance);
            if (result == null)
            {
                result = property?.GetValue(instance);
            }
            return result;
        }
    }
}
