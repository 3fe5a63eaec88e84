/*
 * Declares an attribute with no members, so only its presence carries meaning.
 */
using System;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    internal class MarkerAttribute : Attribute
    {
    }
}
