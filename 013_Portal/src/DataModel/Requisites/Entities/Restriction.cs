/*
 * Limits which services may use requisites whose names match a pattern; service names compare
 * without regard to case. TryParse reads the text form 'name: service1, service2', with or without
 * braces. ToString writes it back with braces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Portal.Requisites;
using Kontur.Utilities;

namespace Portal.DataModel.Requisites.Entities
{
    public class Restriction
    {
        public Restriction(FieldNamePattern namePattern, IEnumerable<string> allowedServices)
        {
            NamePattern = namePattern;
            AllowedServices = new HashSet<string>(allowedServices, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Get restriction by requisite_name: service1, service2, service3
        /// </summary>
        /// <param name="input">Restriction as string</param>
        public static Restriction TryParse(string input)
        {
            // Returns null instead of throwing for blank input, a missing or repeated colon, or a
            // blank name.
            if (string.IsNullOrWhiteSpace(input)) return null;

            var parts = input.Split(':');
            if (parts.Length != 2) return null;

            var requisiteName = parts[0].Trim();
            if (string.IsNullOrWhiteSpace(requisiteName)) return null;

            // Example: 'inn : {a, B ,}' gives pattern 'inn' with services a and B, since empty
            // entries are dropped. Likewise, 'inn:' yields a restriction that allows no service.
            var services = parts[1].Trim().Trim('{', '}')
                .Split(',')
                .Select(name => name.Trim())
                .Where(name => !string.IsNullOrWhiteSpace(name))
                .ToList();

            return new Restriction(new FieldNamePattern(requisiteName), services);
        }

        public FieldNamePattern NamePattern { get; }
        public ISet<string> AllowedServices { get; }
        public bool MatchesRequisiteName(string requisiteName) => NamePattern.Matches(requisiteName);

        public bool AllowsService(string serviceName) => AllowedServices.Contains(serviceName);

        public override string ToString()
            => $"{NamePattern?.Pattern} : {{{AllowedServices.ToOneString(",")}}}";
    }
}
