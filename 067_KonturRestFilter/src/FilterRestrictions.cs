using System;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    /// <summary>
    /// Flags that can be combined. Each set bit removes its operators from the grammar.
    /// </summary>
    [PublicAPI, Flags]
    public enum FilterRestrictions
    {
        NoRestrictions = 0,
        DenyOr = 1 << 0,
        DenySimilar = 1 << 1,
        DenyMoreLess = 1 << 2,
        DenyMoreOrEqualLessOrEqual = 1 << 3,
        DenyRegExp = 1 << 4,
        DenyContainsInList = 1 << 5,
        /// <summary>
        /// Numeric field names are never truncated to a uniform form; the parser keeps every name as written.
        /// </summary>
        DenyUniformNumericFieldNamesWithDigitTruncate = 1 << 6,
    }
}
