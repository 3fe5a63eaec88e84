/*
 * Contract for the HTTP request events this module emits. Start and end calls must be paired to
 * keep the in-progress count right.
 */
using System;

namespace Backyard.Telemetry;

[Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
public interface ITelemetryEventService
{
    void SendAccepted();

    void SendHandled(int? statusCode = null);

    void SendHandled(IRequestTelemetryContext context, TimeSpan elapsed);

    void SendError();

    void SendRequestStart();

    void SendRequestEnd();
}
