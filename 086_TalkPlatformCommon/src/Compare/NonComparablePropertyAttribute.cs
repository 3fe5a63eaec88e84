/*
 * Marks properties to skip when the default comparison options apply.
 */
using System;

namespace Talk.Platform.Common.Compare {
    
    [AttributeUsage(AttributeTargets.Property)]
    public class NonComparablePropertyAttribute : Attribute { }
}
