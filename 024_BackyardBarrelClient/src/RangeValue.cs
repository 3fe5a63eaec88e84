/*
 * A validated byte range for ranged downloads, where either end may be open.
 */
namespace Backyard.Barrel.Client
{
    using System;

    public class RangeValue
    {
        public RangeValue(long? from, long? to)
        {
            if (from == null && to == null)
                throw new ArgumentException("One of the parameters must not be null");

            // Comparisons with a null side are false, so only a negative From, a From past To, or
            // a negative To throws; (5, 2) fails and (null, 100) passes.
            if (from < 0 || from > to)
                throw new ArgumentOutOfRangeException(nameof(@from), @from, "must be >=0 and > to");

            if (to < 0)
                throw new ArgumentOutOfRangeException(nameof(to), to, "must be < 0");

            From = @from;
            To = to;
        }

        public long? From { get; }
        public long? To { get; }
    }
}
