/*
 * Selects requisite keys that name certificate scopes, meaning keys that contain "scope/", a
 * segment of word characters, hyphens and dots, then "/certificates".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Portal.Common;


namespace Portal.Requisites
{
    public static class RequisitesBaseExtensions
    {
        private const string CertificateRegexPattern = @"scope/[\w\-\.]*/certificates";

        public static IEnumerable<string> GetCertificateTumbprintsScopes(this RequisitesBase requisites)
        {
            // A new compiled Regex is built on every call.
            var certificateTumbprintRegex = new Regex(CertificateRegexPattern, RegexOptions.Compiled);
            // IsMatch is not anchored, so "x/scope/a.b/certificates/1" also matches. The query is
            // lazy, and Keys is read only when enumerated.
            return requisites.Keys.Where((string key) => certificateTumbprintRegex.IsMatch(key));
        }
    }
}
