/*
 * Adds typed query parameters to URL builders. Booleans are written as lowercase true or false,
 * and dates as year-month-day text in the invariant culture.
 */
using System;
using System.Globalization;
using Vostok.Clusterclient.Core.Model;

namespace Normativ.PublicApi.Client.Core.Helpers
{
    internal static class RequestUrlBuilderExtensions
    {
        public static RequestUrlBuilder By(this RequestUrlBuilder builder, string value) => builder.AppendToQuery("by", value);
        
        public static RequestUrlBuilder AppendBoolToQuery(this RequestUrlBuilder builder, string key, bool value) => builder.AppendToQuery(key, value ? "true" : "false");
        public static RequestUrlBuilder AppendDateToQuery(this RequestUrlBuilder builder, string key, DateTime? date) => builder.AppendToQuery(key, SerializeDateOnly(date));
        /// <summary>
        /// Both boundaries are always written, under dateFrom and dateTo unless other keys are
        /// passed.
        /// </summary>
        public static RequestUrlBuilder AppendPeriodDatesToQuery(this RequestUrlBuilder builder, Period period, string startPeriodKey = "dateFrom", string endPeriodKey = "dateTo")
            => builder
                .AppendDateToQuery(startPeriodKey, period.From)
                .AppendDateToQuery(endPeriodKey, period.To);

        /// <summary>
        /// Rebuilds from the built URL string, so the integers are joined with raw commas. For
        /// modules [1,2] on aggregatingsearch?query=x it yields ...&amp;modules=1,2. A null array
        /// returns the builder unchanged, and an empty one writes modules= with nothing after it.
        /// </summary>
        public static RequestUrlBuilder AppendCommaSeparatedToQuery(this RequestUrlBuilder builder, string key, int[] value)
        {
            if (value == null)
                return builder;
            var url = builder.Build().OriginalString;
            var query = $"{Uri.EscapeDataString(key)}={string.Join(",", value)}";
            return url.IndexOf("?", StringComparison.Ordinal) >= 0
                ? new RequestUrlBuilder($"{url}&{query}")
                : new RequestUrlBuilder($"{url}?{query}");
        }

        private static string SerializeDateOnly(DateTime? date) => date?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
}
