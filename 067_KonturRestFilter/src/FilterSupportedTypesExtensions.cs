/*
 * Checks whether a CLR type is enabled by FilterSupportedTypes bit flags.
 */
using System;

namespace Kontur.Rest.Filter
{
    internal static class FilterSupportedTypesExtensions
    {
        private static readonly Type[] SupportedTypes =
        {
            typeof (string),
            typeof (Guid),
            typeof (int),
            typeof (long),
            typeof (DateTime),
            typeof (bool)
        };

        /// <summary>
        /// Each of the six recognized types maps to its own flag and is supported only when that
        /// bit is set. Any other type, such as double, returns false, so FilterField stores such
        /// values as strings.
        /// </summary>
        public static bool IsSupported(this FilterSupportedTypes supportedTypes, Type type)
        {
            if (type == typeof (string) && (supportedTypes & FilterSupportedTypes.String) != FilterSupportedTypes.None)
                return true;
            if (type == typeof (Guid) && (supportedTypes & FilterSupportedTypes.Guid) != FilterSupportedTypes.None)
                return true;
            if (type == typeof (int) && (supportedTypes & FilterSupportedTypes.Int) != FilterSupportedTypes.None)
                return true;
            if (type == typeof (long) && (supportedTypes & FilterSupportedTypes.Long) != FilterSupportedTypes.None)
                return true;
            if (type == typeof (DateTime) && (supportedTypes & FilterSupportedTypes.Datetime) != FilterSupportedTypes.None)
                return true;

            return type == typeof (bool) && (supportedTypes & FilterSupportedTypes.Bool) != FilterSupportedTypes.None;
        }
    }
}
