/*
 * Describes the request data that telemetry reads: GetTelemetryPath feeds route matching and the
 * requestPath tag, and HttpMethod and ClientId feed metric tags.
 */
using System;

namespace Backyard.Telemetry;

[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public interface IRequestTelemetryContext
{
    string HttpMethod { get; }
    string Path { get; }
    string TelemetryPath { get; }
    string ContentType { get; }
    string? ClientId { get; }
    int? StatusCode { get; }

    string GetTelemetryPath();
}
