/*
 * Property attribute holding a header name fixed at construction and a settable Prefix, which
 * derived authorization attributes fill with a scheme.
 */
using System;

namespace Portal.Client.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class HeaderAttribute : Attribute
    {
        public string Name { get; }

        public HeaderAttribute(string name)
        {
            Name = name;
        }

        public string Prefix { get; set; }
    }
}
