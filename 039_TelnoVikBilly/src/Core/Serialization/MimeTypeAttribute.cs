/*
 * Attaches a MIME type string to enum fields; SerializationTypeExtensions reads it from each
 * SerializationType value to build its lookup table.
 */
using System;

namespace TelnoVik.Billy.Core.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    class MimeTypeAttribute : System.Attribute
    {
        public MimeTypeAttribute(string mimeType)
        {
            MimeType = mimeType;
        }

        public string MimeType { get; set; }
    }
}
