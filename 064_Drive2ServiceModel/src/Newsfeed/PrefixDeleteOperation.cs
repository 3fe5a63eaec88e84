/*
 * Obsolete operation that carries a document prefix string, stored without checks.
 */
using System;

namespace Drive2.ServiceModel.Newsfeed
{
    [Obsolete]
    public class PrefixDeleteOperation
    {
        public PrefixDeleteOperation(string documentPrefix)
        {
            DocumentPrefix = documentPrefix;
        }

        public string DocumentPrefix { get; }
    }
}
