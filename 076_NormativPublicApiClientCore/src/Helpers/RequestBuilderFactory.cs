/*
 * Builds the relative URL prefix for each API endpoint by chaining path segments onto section
 * roots such as prodcalendar and content. Each call returns a new builder, so callers can append
 * path and query parts without affecting one another.
 */
using Vostok.Clusterclient.Core.Model;

namespace Normativ.PublicApi.Client.Core.Helpers
{
    internal static class RequestBuilderFactory
    {
        public static RequestUrlBuilder CreateForAccountingCalendar() => new RequestUrlBuilder("buhcalendar");
        public static RequestUrlBuilder CreateForEvents() => CreateForAccountingCalendar().AppendToPath("events");

        /// <summary>
        /// Private root, reached only through the days and workingTime builders, which give
        /// prodcalendar/days and prodcalendar/workingTime.
        /// </summary>
        private static RequestUrlBuilder CreateForProductionCalendar() => new RequestUrlBuilder("prodcalendar");
        public static RequestUrlBuilder CreateForDays() => CreateForProductionCalendar().AppendToPath("days");
        public static RequestUrlBuilder CreateForWorkingTime() => CreateForProductionCalendar().AppendToPath("workingTime");
        public static RequestUrlBuilder CreateForContent() => new RequestUrlBuilder("content");
        public static RequestUrlBuilder CreateForDocuments() => CreateForContent().AppendToPath("documents");
        public static RequestUrlBuilder CreateForDocumentMeta() => CreateForDocuments().AppendToPath("meta");
        public static RequestUrlBuilder CreateForContentStructure() => CreateForContent().AppendToPath("structure");
        public static RequestUrlBuilder CreateForSearch() => new RequestUrlBuilder("aggregatingsearch");
    }
}
