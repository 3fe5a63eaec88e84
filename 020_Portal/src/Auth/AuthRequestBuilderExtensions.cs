/*
 * Adds request-builder helpers that copy client details into headers and into a single Cookie
 * header, skipping values that are null or empty.
 */
using System.Linq;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;

namespace Portal.Auth
{
    internal static class AuthRequestBuilderExtensions
    {
        /// <summary>
        /// With a null or empty address the builder is returned untouched, so no X-Real-IP header
        /// is added.
        /// </summary>
        public static RequestBuilder SetClientIpAddress(this RequestBuilder builder, string clientIpAddress)
        {
            return !string.IsNullOrEmpty(clientIpAddress)
                ? builder.AppendHeader("X-Real-IP", clientIpAddress)
                : builder;
        }

        public static RequestBuilder SetNotNullOrEmptyCookies(this RequestBuilder builder, params (string, string)[] cookies)
        {
            // Pairs whose value is null or empty are dropped before joining; for example,
            // ("ngtoken","a"), ("device",""), ("_mfp","b") gives "ngtoken=a; _mfp=b". If every
            // pair is dropped, the value is an empty string.
            var value = string.Join("; ", cookies.Where(e => !string.IsNullOrEmpty(e.Item2)).Select(e => e.Item1 + "=" + e.Item2));

            return builder.SetHeaderIfNotNullOrEmpty("Cookie", value);
        }

        public static RequestBuilder SetNonEmptyContextParameters(this RequestBuilder builder, UserRequestContext context)
        {
            // A null context adds no headers or cookies.
            if (context == null)
                return builder;

            return builder
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", context.IpAddress)
                .SetHeaderIfNotNullOrEmpty("User-Agent", context.UserAgent)
                .SetHeaderIfNotNullOrEmpty("X-City", context.XCity)
                .SetHeaderIfNotNullOrEmpty("X-Attributes", context.XAttributes)
                .SetHeaderIfNotNullOrEmpty("X-Device-Id", context.XDeviceId)
                .SetNotNullOrEmptyCookies(
                    ("ngtoken", context.NgToken),
                    ("workplace", context.WorkplaceCookie),
                    ("device", context.DeviceCookie),
                    ("_mfp", context.KonturFingerprint)
                );
        }
    }
}
