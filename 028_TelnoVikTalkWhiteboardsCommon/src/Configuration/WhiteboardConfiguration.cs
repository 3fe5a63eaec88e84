/*
 * Settings for the whiteboard service: its address, an access switch, a soft element limit per
 * board and AI service credentials, plus two fixed timings.
 */
using System;
using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.Whiteboards.Common.Configuration;

[AllowMutable]
public class WhiteboardConfiguration
{
    public Uri ServiceUrl { get; set; } = null!;

    public bool AllowUnauthorizedAccess { get; set; }

    public WhiteboardAiConfiguration AiConfiguration { get; init; } = null!;

    /// <summary>
    /// Same 15000 default as the fallback used when the settings are registered.
    /// </summary>
    public int SoftElementsPerBoardLimit { get; set; } = 15000;

    /// <summary>
    /// Static, so configuration binding never sets it.
    /// </summary>
    public static TimeSpan ActivityProlongationInterval => TimeSpan.FromSeconds(5);

    public static TimeSpan BoardInactivityThreshold => TimeSpan.FromMinutes(5);
}

public class WhiteboardAiConfiguration
{
    public string KArtApiKey { get; init; } = null!;

    public string KArtServiceName { get; init; } = null!;

    public string KonturLlmApiKey { get; init; } = null!;

    public string KonturLlmServiceName { get; init; } = null!;
}
