/*
 * Whether a field must exist or be absent. ParserFactory accepts each member name, in any case, as
 * the keyword inside parentheses.
 */
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public enum PresenceCondition
    {
        Exist,
        Absent
    }
}
