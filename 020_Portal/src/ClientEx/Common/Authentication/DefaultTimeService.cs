/*
 * Serves the time service with the current UTC clock reading.
 */
using System;

namespace Portal.ClientEx.Common.Authentication
{
    internal class DefaultTimeService : ITimeService
    {
        public DateTime GetCurrentUtcTime()
        {
            return DateTime.UtcNow;
        }
    }
}
