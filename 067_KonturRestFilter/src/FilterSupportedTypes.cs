/*
 * Flags for the value types a filter may hold. Default is 1|2|4|8 = 15, which leaves out Bool and
 * Datetime, while All is 63.
 */
using System;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI, Flags]
    public enum FilterSupportedTypes
    {
        None = 0,
        String = 1 << 0,
        Guid = 1 << 1,
        Int = 1 << 2,
        Long = 1 << 3,
        Bool = 1 << 4,
        Datetime = 1 << 5,
        Default = String | Guid | Int | Long,
        All = String | Guid | Int | Long | Bool | Datetime
    }
}
