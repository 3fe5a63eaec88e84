/*
 * The kinds of filter node that IFilter.Type reports: a group, a comparison or a presence check.
 */
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public enum FilterType
    {
        Logical,
        Comparison,
        PresenceCondition
    }
}
