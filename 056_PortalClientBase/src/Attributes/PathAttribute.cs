/*
 * Property attribute with a settable Name and no other data.
 */
using System;

namespace Portal.Client.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PathAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
