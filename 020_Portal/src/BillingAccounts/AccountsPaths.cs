/*
 * Relative URL paths for the billing-accounts and news services, which the request factory joins
 * with IDs and suffixes. The v3 and v2.1 prefixes select the API version.
 */
using System;

namespace Portal.BillingAccounts
{
    internal static class AccountsPaths
    {
        public const string Ping = "accounts/v3/";
        public const string GetId = "accounts/v3/locks/";
        public const string Patch = "accounts/v3/";
        public const string Create = "accounts/v3/";
        public const string PatchOrCreate = "accounts/v2.1/";
        public const string Delete = "accounts/v3/";
        public const string Restore = "accounts/v3/";
        public const string Prefix_2_1 = "accounts/v2.1/";
        public const string Prefix_3_0 = "accounts/v3/";
        public const string Events = "news/v1/billingaccounts";
        public static string DetailedEvents => "news/v1/billingaccounts/extended";
        
        /// <summary>
        /// Returns the version prefix itself, or an empty string for null, and the caller appends
        /// "search".
        /// </summary>
        public static string Search(string prefix) => (prefix ?? "");
        public static string GetAccount(string prefix) => (prefix ?? "");

        /// <summary>
        /// Maps a version prefix to its batch endpoint: "accounts/v2.1/" gives
        /// "accounts/v2.1/groups" and "accounts/v3/" gives "accounts/v3/batchget". Null or any
        /// other string throws.
        /// </summary>
        public static string BatchGet(string prefix)
        {
            switch (prefix)
            {
                case Prefix_2_1:
                    return prefix + "groups";
                case Prefix_3_0:
                    return prefix + "batchget";
                default:
                    throw new ArgumentException("Unknown version prefix");
            }
        }

        /// <summary>
        /// Produces "news/v1/billingaccounts/" followed by the Guid in its default hyphenated form.
        /// </summary>
        public static string EventsById(Guid id) => $"{Events}/{id}";
    }
}
