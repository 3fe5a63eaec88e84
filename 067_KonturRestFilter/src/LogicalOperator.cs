/*
 * How a group joins its children. ParserFactory takes each member's name, in any case, as the
 * keyword, so renaming a member changes the accepted text.
 */
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public enum LogicalOperator
    {
        And,
        Or
    }
}
