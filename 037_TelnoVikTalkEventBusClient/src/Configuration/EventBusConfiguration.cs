/*
 * Settings for reaching the event bus: two required endpoint URLs, an optional API key, a client
 * id and a timeout.
 */
using System;
using System.ComponentModel.DataAnnotations;

using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.EventBus.Client.Configuration;

[AllowMutable]
public class EventBusConfiguration
{
    [Required]
    public required Uri ServiceUrl { get; init; }

    [Required]
    public required Uri WebSocketUrl { get; init; }

    public required string? ApiKey { get; init; }
    /// <summary>
    /// Settable after binding, so AddEventBusSettings can fill it in.
    /// </summary>
    public string? ClientId { get; set; }
    public TimeSpan Timeout { get; init; } = TimeSpan.FromSeconds(3);
}
