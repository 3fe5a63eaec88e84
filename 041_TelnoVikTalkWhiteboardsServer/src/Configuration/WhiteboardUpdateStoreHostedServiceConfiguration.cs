/*
 * Two interval settings for the update store service, defaulting to one second and one minute.
 */
using System;

namespace TelnoVik.Talk.Whiteboards.Server.Configuration
{
    public class WhiteboardUpdateStoreHostedServiceConfiguration
    {
        public TimeSpan BulkInterval { get; init; } = TimeSpan.FromSeconds(1);
        public TimeSpan UpdateModifiedDateInterval { get; init; } = TimeSpan.FromMinutes(1);
    }
}
