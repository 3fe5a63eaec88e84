/*
 * Property attribute with a settable Name, used by request models to name query parameters such as
 * "login".
 */
using System;

namespace Portal.Client.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class QueryAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
