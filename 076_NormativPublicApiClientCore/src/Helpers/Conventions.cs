/*
 * Holds JSON and query helpers: a date converter that writes year-month-day text, and a wrapper
 * that renders strings as a quoted, escaped list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Converters;

namespace Normativ.PublicApi.Client.Core.Helpers
{
    internal sealed class DateOnlyConverter : IsoDateTimeConverter
    {
        public DateOnlyConverter() => DateTimeFormat = "yyyy-MM-dd";
    }

    public class NormativRequestCollection
    {
        private readonly IEnumerable<string> baseCollection;

        public NormativRequestCollection(IEnumerable<string> baseCollection) => this.baseCollection = baseCollection;

        /// <summary>
        /// Each value is quoted and then escaped, so a and b become %22a%22,%22b%22; a null source
        /// gives an empty string.
        /// </summary>
        public override string ToString() => baseCollection != null
            ? string.Join(",", baseCollection.Select(v => $"\"{v}\"").Select(Uri.EscapeDataString))
            : string.Empty;
    }
}
