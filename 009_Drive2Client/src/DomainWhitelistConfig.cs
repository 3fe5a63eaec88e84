/*
 * Lists the domains allowed for by-URL downloads; the list is null until configuration supplies
 * it.
 */
using System.Collections.Generic;

namespace Drive2.Client
{
    public class DomainWhitelistConfig
    {
        public List<string> whitelistedDomains = null;
    }
}
