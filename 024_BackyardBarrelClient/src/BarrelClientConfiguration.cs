/*
 * Declares the settings BarrelClient reads, plus a settable default implementation with a preset
 * host and a 30-second timeout.
 */
using System;

namespace Backyard.Barrel.Client
{
    public interface IBarrelClientConfiguration
    {
        string Host { get; }

        /// <summary>
        /// Sent as the X-Singular-Zone header, and only when non-empty.
        /// </summary>
        string SdEnvironmentName { get; }

        string ContainerName { get; }

        /// <summary>
        /// Sent as the x-api-key header, and only when non-empty.
        /// </summary>
        string ApiKey { get; }

        TimeSpan RequestTimeout { get; }

        /// <summary>
        /// Marked obsolete; BarrelClient never reads it.
        /// </summary>
        [Obsolete("Зарузка сетевого потока в память больше не используется.")]
        int MaxSizeFileForLoadToMemory { get; }
    }

    public sealed class DefaultBarrelClientConfiguration : IBarrelClientConfiguration
    {
        public string Host { get; set; } = "http://barrel.example";

        public string SdEnvironmentName { get; set; }

        public string ContainerName { get; set; }

        public string ApiKey { get; set; }

        /// <summary>
        /// Таймаут для HTTP запросов, например, заливки файла в Барель
        /// </summary>
        public TimeSpan RequestTimeout { get; set; } = TimeSpan.FromSeconds(30);

        [Obsolete("Зарузка сетевого потока в память больше не используется.")]
        public int MaxSizeFileForLoadToMemory { get; set; }
    }
}
