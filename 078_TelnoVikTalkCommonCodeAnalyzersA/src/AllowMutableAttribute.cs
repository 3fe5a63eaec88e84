/*
 * Marks a class or property with an attribute that can carry an optional free-text reason, null
 * when none is given.
 */
using System;

namespace TelnoVik.Talk.Common.CodeAnalyzers.Abstractions
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class AllowMutableAttribute : Attribute
    {
        public string? Reason { get; }

        public AllowMutableAttribute(string? reason = null)
        {
            Reason = reason;
        }
    }
}
