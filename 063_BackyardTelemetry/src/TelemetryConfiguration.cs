/*
 * Options object that holds the routes excluded from telemetry. IgnoreTelemetryByPath fills it and
 * IsIgnoredRoute reads it.
 */
using System;
using System.Collections.Generic;

namespace Backyard.Telemetry;

[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public class TelemetryConfiguration
{
    public List<RequestRoute> IgnoredRoutes { get; } = new();
}
