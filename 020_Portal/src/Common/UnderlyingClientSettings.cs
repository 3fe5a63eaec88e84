/*
 * Mutable options: a logging mode and a callback that returns an optional timeout.
 */
using System;

namespace Portal.Common
{
    public class UnderlyingClientSettings
    {
        public LoggingMode LoggingMode { get; set; }
        public Func<TimeSpan?> TimeoutProvider { get; set; }
    }
}
