/*
 * Turns the portal's underlying client settings into a Vostok cluster client setup delegate that
 * copies only the logging mode and the timeout provider. The lambda captures the settings object,
 * so its values are read each time the delegate runs, not when ToClusterClientSetup is called.
 * Logging modes map one-to-one by name.
 */
using System;
using Portal.Common;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Misc;
using ClusterClientSetup = Vostok.Clusterclient.Core.ClusterClientSetup;
using LoggingMode = Portal.Common.LoggingMode;

namespace Portal.ClientEx.Common.PortalClient
{
    internal static class UnderlyingClientSettingsExtensions
    {
        public static ClusterClientSetup ToClusterClientSetup(this UnderlyingClientSettings underlyingClientSettings)
        {
            return new ClusterClientSetup(configuration =>
            {
                configuration.Logging.LoggingMode = underlyingClientSettings.LoggingMode.ToClusterClientLoggingMode();
                configuration.TimeoutProvider = underlyingClientSettings.TimeoutProvider;
            });
        }

        private static Vostok.Clusterclient.Core.Misc.LoggingMode ToClusterClientLoggingMode(this LoggingMode loggingMode)
        {
            switch (loggingMode)
            {
                case LoggingMode.Detailed:
                {
                    return Vostok.Clusterclient.Core.Misc.LoggingMode.Detailed;
                }

                case LoggingMode.SingleShortMessage:
                {
                    return Vostok.Clusterclient.Core.Misc.LoggingMode.SingleShortMessage;
                }

                case LoggingMode.SingleVerboseMessage:
                {
                    return Vostok.Clusterclient.Core.Misc.LoggingMode.SingleVerboseMessage;
                }

                default:
                {
                    // Any value outside the three named cases, such as an integer cast to the
                    // enum, throws here with the value attached. Because the conversion happens
                    // inside the setup lambda, the exception surfaces when the setup runs, not
                    // when it is created.
                    throw new ArgumentOutOfRangeException(nameof(loggingMode), loggingMode, null);
                }
            }
        }
    }
}
