/*
 * Checks that every key begins with "base/", "extend/" or the given scope followed by "/". The
 * scope is matched case-insensitively, the two fixed prefixes case-sensitively, and an empty key
 * list counts as valid.
 */
using System.Collections.Generic;
using System.Linq;

namespace Portal.BillingAccounts
{
    internal class ScopeValidator
    {
        private readonly string scope;

        public ScopeValidator(IList<string> keys, string scope)
        {
            this.scope = scope + "/";
            KeysAreValid = keys.All(Valid);
            if (!KeysAreValid)
            {
                var badKeys = keys.Where(key => !Valid(key)).Distinct();
                // Each bad key is listed once, so with scope "billing" the keys "x/1" and "x/1"
                // give "Keys have invalid scopes: x/1.". ErrorMessage stays null when all keys are
                // valid.
                ErrorMessage = $"Keys have invalid scopes: {string.Join(",", badKeys)}.";
            }
        }
        public bool KeysAreValid { get; }
        public string ErrorMessage { get; }

        private bool Valid(string key)
            => key.StartsWith("base/") || key.StartsWith("extend/") || key.StartsWith(scope, System.StringComparison.OrdinalIgnoreCase);
    }
}
