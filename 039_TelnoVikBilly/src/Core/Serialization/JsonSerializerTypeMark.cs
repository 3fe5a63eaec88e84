/*
 * Declares three memberless marker attributes; UseSystemTextJsonAttribute sends a type to
 * System.Text.Json in AttributeAwareJsonSerializer.
 */
using System;

namespace TelnoVik.Billy.Core.Serialization
{
    class SerializationHintAttribute : Attribute
    {
    }

    class SerializationFlagAttribute : Attribute
    {
    }

    class UseSystemTextJsonAttribute : Attribute
    {
    }
}
