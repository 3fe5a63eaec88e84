using System;

namespace Portal.ClientEx.Common.Caching
{
    /// <summary>
    /// Настройки кэша
    /// </summary>
    internal class FailoverCacheSettings
    {
        public FailoverCacheSettings(
            TimeSpan warmDuration,
            TimeSpan aliveDuration,
            uint maxCacheEntries = 10_000,
            TimeSpan? collectionInterval = null,
            double trimFraction = 0.2)
        {
            collectionInterval ??= TimeSpan.FromSeconds(1);

            // Warm time must be positive; alive time may be zero, which means no stale fallback.
            if (warmDuration <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(warmDuration));
            if (aliveDuration < TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(aliveDuration));
            if (collectionInterval <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(collectionInterval));
            // The fraction must lie strictly between 0 and 1, so a trim never removes nothing and
            // never clears everything on purpose.
            if (trimFraction <= 0.0 || trimFraction >= 1.0)
                throw new ArgumentOutOfRangeException(nameof(trimFraction), "Expected value to be in range (0, 1)");

            WarmDuration = warmDuration;
            AliveDuration = aliveDuration;
            MaxCacheEntries = maxCacheEntries;
            TrimFraction = trimFraction;
            CollectionInterval = collectionInterval.Value;
        }

        /// <summary>
        /// Сколько времени запись в кэе считается горячей
        /// </summary>
        public TimeSpan WarmDuration { get; }

        /// <summary>
        /// Сколько дополнительного времени запись в кэше считается живой и может возвращаться вместо новой
        /// </summary>
        public TimeSpan AliveDuration { get; }

        /// <summary>
        /// Максимальное количество записей в кэше
        /// </summary>
        public uint MaxCacheEntries { get; }

        /// <summary>
        /// Какую долю записей стоит очистить, если кэш был полон
        /// </summary>
        public double TrimFraction { get; }

        /// <summary>
        /// Каждый сколько T кэш будет собирать устаревшие записи
        /// </summary>
        public TimeSpan CollectionInterval { get; }
    }
}
