/*
 * Overloads for nullable value types and reference types add a query parameter only when the value
 * is non-null, and otherwise return the builder unchanged so chaining continues.
 */
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Extensions
{
    internal static class QueryParameterExtensions
    {
        /// <summary>
        /// The unwrapped Value is what gets passed on, so for an int? holding 5 the builder stores
        /// the text "5".
        /// </summary>
        public static IApiRequestBuilder TryAddNullableQueryParameter<T>(this IApiRequestBuilder builder, string key, T? value) where T : struct => value == null ? builder : builder.AddQueryParameter(key, value.Value);

        public static IApiRequestBuilder TryAddNullableQueryParameter<T>(this IApiRequestBuilder builder, string key, T? value) where T : class => value == null ? builder : builder.AddQueryParameter(key, value);
    }
}
