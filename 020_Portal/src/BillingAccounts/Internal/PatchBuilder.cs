using System;
using System.Collections.Generic;
using System.Linq;

namespace Portal.BillingAccounts.Internal
{
    /// <summary>
    /// Builds the patch that turns the existing fields into the updated ones: changed values are
    /// set, fields updated to null or empty are removed.
    /// </summary>
    internal static class PatchBuilder
    {
        public static PatchContent Build(Dictionary<string, string> existing, Dictionary<string, string> updates)
        {
            var sets = updates
                .Where(u => !string.IsNullOrEmpty(u.Value) && (!existing.TryGetValue(u.Key, out var old) || old != u.Value))
                .ToDictionary(u => u.Key, u => u.Value);
            var deletes = updates.Where(u => string.IsNullOrEmpty(u.Value) && existing.ContainsKey(u.Key)).Select(u => u.Key).ToList();
            return new PatchContent(sets, deletes);
        }
    }
}
