/*
 * Declares an empty, internal, sealed attribute with no members of its own.
 */
#nullable enable

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {    
    }
}
