/*
 * Time source returning the current UTC time, used for session expiry checks.
 */
using System;

namespace Portal.Client.Base.Authentication
{
    internal class RealTimeProvider : ITimeProvider
    {
        public DateTime GetNowTime() => DateTime.UtcNow;
    }
}
