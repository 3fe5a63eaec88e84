/*
 * Maps the update sender's counter and timer enum values to the metric key strings that the base
 * telemetry collector records under the "update_sender" name.
 */
using System;

using TelnoVik.Talk.TelemetryMetrics.Collectors;

namespace TelnoVik.Talk.Whiteboards.Server.Sender;

internal class UpdateSenderTelemetryCollector : TelemetryCollector<WhiteboardUpdateSenderCounter, WhiteboardUpdateSenderTimer>
{
    public UpdateSenderTelemetryCollector()
        : base("update_sender")
    {
    }

    protected override string ToKey(WhiteboardUpdateSenderCounter counter)
    {
        // Every known counter gets a fixed key; an enum value added later without a matching arm
        // throws ArgumentOutOfRangeException instead of reporting under a guessed key.
        return counter switch
            {
                    WhiteboardUpdateSenderCounter.ReceivedUpdateGroups => "receive_update_groups_count",
                    WhiteboardUpdateSenderCounter.SentUpdateGroups     => "sent_update_groups_count",
                    WhiteboardUpdateSenderCounter.Updates              => "updates_count",
                    _                                                  => throw new ArgumentOutOfRangeException(nameof(counter), counter, null)
            };
    }

    protected override string ToKey(WhiteboardUpdateSenderTimer timer)
    {
        // Timers follow the same rule: only IterationTime and SendUpdatePackageTime have keys, and
        // any other value throws.
        return timer switch
            {
                    WhiteboardUpdateSenderTimer.IterationTime            => "iteration_time",
                    WhiteboardUpdateSenderTimer.SendUpdatePackageTime    => "send_update_packages_time",
                    _                                                    => throw new ArgumentOutOfRangeException(nameof(timer), timer, null)
            };
    }
}
