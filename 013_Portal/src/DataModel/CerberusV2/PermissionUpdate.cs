/*
 * Permission changes for one Object: allowed and denied operations and operation groups plus a
 * metadata dictionary. The constructor copies each list through CopyOrEmpty, so later edits to the
 * caller's lists don't show here and a null list reads as empty. Metadata keeps the dictionary
 * instance it was given, null included.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class PermissionUpdate
    {
        [JsonConstructor]
        internal PermissionUpdate(
            Object @object,
            List<string> allowedOperations,
            List<string> allowedOperationsGroups,
            List<string> deniedOperations,
            List<string> deniedOperationsGroups,
            Dictionary<string, string> metadata)
        {
            Object = @object;
            AllowedOperations = CopyOrEmpty(allowedOperations);
            AllowedOperationsGroups = CopyOrEmpty(allowedOperationsGroups);
            DeniedOperations = CopyOrEmpty(deniedOperations);
            DeniedOperationsGroups = CopyOrEmpty(deniedOperationsGroups);
            Metadata = metadata;
        }

        public Object Object { get; }
        public IReadOnlyList<string> AllowedOperations { get; }
        public IReadOnlyList<string> AllowedOperationsGroups { get; }
        public IReadOnlyList<string> DeniedOperations { get; }
        public IReadOnlyList<string> DeniedOperationsGroups { get; }
        public Dictionary<string, string> Metadata { get; }

        /// <summary>
        /// Example: null gives an empty List; a two-item list gives a new two-item List with the
        /// same elements.
        /// </summary>
        private static List<T> CopyOrEmpty<T>(List<T> collection) => collection == null
            ? new List<T>()
            : new List<T>(collection);
    }
}
