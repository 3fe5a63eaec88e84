using System;
using System.Globalization;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    internal static class DateTimeExtensions
    {
        /// <summary>
        /// No fractional seconds and no offset, so "2020-01-02T03:04:05" style output; ToString
        /// uses the invariant culture.
        /// </summary>
        public const string FormatString = "yyyy-MM-ddTHH:mm:ss";

        public static string Format(this DateTime dateTime)
        {
            return dateTime.ToString(FormatString, CultureInfo.InvariantCulture);
        }
    }
}
