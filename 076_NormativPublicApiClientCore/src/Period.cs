/*
 * Holds a date range whose start may equal, but never follow, its end; a reversed pair throws
 * ArgumentException.
 */
using System;

namespace Normativ.PublicApi.Client.Core
{
    public class Period
    {
        public DateTime From { get; }
        public DateTime To { get; }

        public Period(DateTime from, DateTime to)
        {
            if (from > to)
                throw new ArgumentException($"Incorrect period boundaries {from}-{to}");
            From = from;
            To = to;
        }
    }
}
