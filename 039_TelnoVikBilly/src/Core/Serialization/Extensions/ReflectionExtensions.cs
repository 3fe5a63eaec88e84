/*
 * Reflection helpers for serialization and method dispatch. They classify Task-returning methods
 * and unwrap their result type, build a text signature from a method's name and parameter types,
 * and find the one matching ContinueWith overload on a task type. They also test whether a type
 * can hold null and scan loaded assemblies for subtypes. All members are static and keep no state;
 * the assembly scans rebuild their result from the current AppDomain on each call.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace TelnoVik.Billy.Core.Serialization.Extensions
{
    internal static class ReflectionExtensions
    {
        public static bool IsMethodAsync([NotNull] this MethodInfo methodInfo)
        {
            // True for Task itself and for any class deriving from it, such as Task<int>;
            // ValueTask is a struct, so it does not count.
            return methodInfo.ReturnType == typeof (Task) || methodInfo.ReturnType.IsSubclassOf(typeof (Task));
        }

        public static Type GetNetworkReturnType([NotNull] MethodInfo methodInfo)
        {
            // Example: int Foo() gives int, Task Bar() gives void, and Task<string> Baz() gives
            // string.
            if(!IsMethodAsync(methodInfo))
                return methodInfo.ReturnType;
            if(!methodInfo.ReturnType.IsGenericType)
                return typeof(void);
            return methodInfo.ReturnType.GetGenericArguments()[0];
        }

        [NotNull]
        public static string GetMethodSignature([NotNull] this MethodInfo methodInfo)
        {
            return methodInfo.Name + GetParametersDescription(methodInfo);
        }

        [NotNull]
        public static string GetParametersDescription([NotNull] this MethodInfo methodInfo)
        {
            var sb = new List<string>();
            var parameterInfos = methodInfo.GetParameters();
            // With no parameters the result is "/NoParameters" rather than a bare "/".
            if(parameterInfos.Length == 0)
                sb.Add("NoParameters");
            else
                foreach(var parameterInfo in parameterInfos)
                {
                    // Out is tested first because out parameters are by-ref too; either way
                    // ParseType then strips the by-ref wrapper in its element-type loop. Example:
                    // Foo(int[] a, out List<string> b) gives
                    // "/ArrayOf/Int32/Out/GenericOf/String".
                    if(parameterInfo.IsOut)
                        sb.Add("Out");
                    else if(parameterInfo.ParameterType.IsByRef)
                        sb.Add("Ref");
                    ParseType(parameterInfo.ParameterType);
                }

            return "/" + string.Join("/", sb);

            void ParseType(Type type)
            {
                var t = type;
                while(true)
                {
                    if(t == null)
                        throw new ArgumentNullException("type", "Element type of provided type is null");
                    if(t.IsArray)
                    {
                        sb.Add("ArrayOf");
                        t = t.GetElementType();
                        continue;
                    }
                    // Only the generic arguments are recorded, joined by "And", and the method
                    // returns before adding a name. So Dictionary<int, string> becomes
                    // "GenericOf/Int32/And/String" without the word Dictionary.
                    if(t.IsGenericType)
                    {
                        sb.Add("GenericOf");
                        for(var i = 0; i < t.GenericTypeArguments.Length; i++)
                        {
                            ParseType(t.GenericTypeArguments[i]);
                            if(i + 1 < t.GenericTypeArguments.Length)
                                sb.Add("And");
                        }

                        return;
                    }

                    // Pointer and by-ref wrappers are unwrapped without adding text, unlike
                    // arrays. The loop ends at a type with no element type, and that type's short
                    // Name is recorded.
                    if(!t.HasElementType)
                        break;
                    t = t.GetElementType();
                }

                sb.Add(t.Name);
            }
        }

        public static MethodInfo GetContinueWithFunc([NotNull] Type taskType)
        {
            return GetContinueWith(taskType, true);
        }

        public static MethodInfo GetContinueWithAction([NotNull] Type taskType)
        {
            return GetContinueWith(taskType, false);
        }

        [NotNull]
        internal static MethodInfo GetContinueWith([NotNull] Type taskType, bool withFunc)
        {
            // Inherited public methods are included, so on Task<int> the base Task overloads are
            // seen too. SearchContinueWith rejects them because their delegate argument is Task
            // rather than Task<int>.
            var methodInfos = taskType.GetMethods(BindingFlags.Public | BindingFlags.Instance);
            // ReSharper disable once AssignNullToNotNullAttribute
            MethodInfo result = null;
            for(var i = 0; i < methodInfos.Length; i++)
                if(SearchContinueWith(methodInfos[i], taskType, withFunc))
                {
                    // Exactly one match is required: a second match throws here, and no match
                    // throws below.
                    if(result != null)
                        throw new InvalidOperationException();
                    result = methodInfos[i];
                }

            if(result == null)
                throw new InvalidOperationException();
            return result;
        }

        private static bool SearchContinueWith([NotNull] MethodInfo method, Type taskType, bool withFunc)
        {
            if(method.Name != "ContinueWith")
                return false;
            var parameterInfos = method.GetParameters();
            if(parameterInfos.Length != 1)
                return false;
            var parameterType = parameterInfos[0].ParameterType;
            if(!parameterType.IsGenericType)
                return false;
            var parameterDefinition = withFunc ? typeof (Func<,>) : typeof (Action<>);
            // Matches ContinueWith(Action<taskType>) or ContinueWith<T>(Func<taskType, T>).
            // Overloads that also take a scheduler, options or a cancellation token are already
            // excluded by the single-parameter check.
            return parameterType.GetGenericTypeDefinition() == parameterDefinition && parameterType.GetGenericArguments()[0] == taskType;
        }

        public static bool TypeAllowsNullValue([NotNull] this Type type)
        {
            // Example: string and int? allow null, while int does not.
            return !type.IsValueType || IsNullableValueType(type);
        }

        public static bool IsNullableValueType([NotNull] this Type type)
        {
            return Nullable.GetUnderlyingType(type) != null;
        }

        public static Type[] GetDerivedType(this Type type)
        {
            // Only non-dynamic assemblies whose full name contains the filter text
            // (case-insensitive) are scanned, and only their public types; GetExportedTypes is not
            // supported on dynamic assemblies. The type itself is excluded from the result.
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.IndexOf("billy", StringComparison.OrdinalIgnoreCase) >= 0).Where(assembly => !assembly.IsDynamic).SelectMany(assembly => assembly.GetExportedTypes())
                                      .Where(t => type.IsAssignableFrom(t) && t != type).ToArray();
        }

        public static Type[] GetDerivedTypesOfInterface(this Type type)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.IndexOf("billy", StringComparison.OrdinalIgnoreCase) >= 0).Where(assembly => !assembly.IsDynamic).SelectMany(assembly => assembly.GetExportedTypes())
                                      .Where(
                                          t => t != type
                                               && (type.IsAssignableFrom(t) || t.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == type))).ToArray();
        }

        public static bool IsTask(this Type type)
        {
            return type == typeof (Task);
        }

        public static bool IsGenericTask([NotNull] this Type type)
        {
            // Example: Task<int> qualifies because its base type is exactly Task; Task itself has
            // base type object, so it does not.
            return type.BaseType.IsTask() && type.GetGenericArguments().Length == 1;
        }

        public static MethodInfo[] GetAllMethods(this Type type)
        {
            return GetMethodsRecursive(type).ToArray();

            IEnumerable<MethodInfo> GetMethodsRecursive(Type t)
            {
                // GetInterfaces already returns inherited interfaces, so the recursion reaches
                // some interfaces by more than one path, and the array can list their methods more
                // than once.
                return t.GetInterfaces().SelectMany(GetMethodsRecursive)
                        .Concat(t.GetMethods());
            }
        }
    }
}
