/*
 * Formats relative paths for the permissions service, all under "permissions/v2.0". A customer
 * Guid forms the next segment, giving for example "permissions/v2.0/{customerId}". The Get
 * overload with a resource adds that resource after it, and BatchGet uses the fixed "batch"
 * segment instead.
 */
using System;

namespace Portal.ClientEx.Permissions
{
    internal static class PermissionPaths
    {
        internal const string VersionClientApi = "v2.0";
        private const string Prefix = "permissions";

        /// <summary>
        /// The resourceId is inserted as given, without escaping.
        /// </summary>
        public static string Get(Guid customerId, string resourceId)
        {
            return string.Format("{0}/{1}/{2}/{3}", Prefix, VersionClientApi, customerId, resourceId);
        }

        public static string Get(Guid customerId)
        {
            return string.Format("{0}/{1}/{2}", Prefix, VersionClientApi, customerId);
        }

        public static string BatchGet()
        {
            return $"{Prefix}/{VersionClientApi}/batch";
        }

        /// <summary>
        /// Write, Delete and the one-argument Get all return the same path for a customer.
        /// </summary>
        public static string Write(Guid customerId)
        {
            return string.Format("{0}/{1}/{2}", Prefix, VersionClientApi, customerId);
        }

        public static string Delete(Guid customerId)
        {
            return string.Format("{0}/{1}/{2}", Prefix, VersionClientApi, customerId);
        }
    }
}
