/*
 * Declares four marker attributes with no members, which static analysis tools read as nullability
 * hints. CanBeNull and NotNull describe a value itself, while the Item variants describe the
 * elements of a collection or the result of a task. Because they are internal, the annotations
 * stay inside this assembly and do not appear in its public surface.
 */
using System;

namespace JetBrains.Annotations
{
    #region AttributeNotNullValue

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Event |
                    AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Interface |
                    AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property)]
    internal sealed class CanBeNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Event |
                    AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Interface |
                    AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property)]
    internal sealed class NotNullAttribute : Attribute { }

    /// <summary>
    /// The Item variants accept a narrower set of targets than the first two: not classes,
    /// interfaces, events or generic parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Field |
                    AttributeTargets.Method | AttributeTargets.Parameter |
                    AttributeTargets.Property)]
    internal sealed class ItemNotNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Field |
                    AttributeTargets.Method | AttributeTargets.Parameter |
                    AttributeTargets.Property)]
    internal sealed class ItemCanBeNullAttribute : Attribute { }
    #endregion
}
