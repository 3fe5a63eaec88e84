/*
 * Formats a date as yyyy-MM-dd with invariant-culture digits and drops the time.
 */
using System;
using System.Globalization;

namespace Portal.Common
{
    internal static class DateFormatter
    {
        public static string FormatDate(DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
}
