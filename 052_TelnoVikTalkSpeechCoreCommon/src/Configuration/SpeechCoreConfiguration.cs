/*
 * Holds the speech core settings: service addresses, a switch for deleting media after
 * transcription, and optional nested sections for stream recognition, post-processing and S3
 * storage. Almost every property is init-only, so values are fixed once binding finishes;
 * Drive2Url is settable so that it can be assigned after binding.
 */
using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;
using TelnoVik.Talk.S3;

namespace TelnoVik.Talk.SpeechCore.Common.Configuration;

public class SpeechCoreConfiguration
{
    public Guid? ServiceAuthorPortalUserId { get; init; }

    public string ServiceUrl { get; init; } = string.Empty;

    public string ServiceWebUrl { get; init; } = string.Empty;

    [AllowMutable]
    public string Drive2Url { get; set; } = string.Empty;

    public bool DeleteMediaFileAfterTranscribing { get; init; }

    public StreamRecognitionConfiguration? StreamRecognition { get; init; }

    public SpeechCorePostProcessorConfiguration? PostProcessor { get; init; }

    public SpeechCoreS3Configuration? S3 { get; init; }
}

public record SpeechCorePostProcessorConfiguration(SpeechCorePostProcessorPcrConfiguration? Pcr, SpeechCorePostProcessorItnConfiguration? Itn);

/// <summary>
/// PCR and ITN settings share one shape: an enable flag, an optional algorithm name and a timeout.
/// </summary>
public record SpeechCorePostProcessorPcrConfiguration(bool Enabled, string? AlgorithmName, TimeSpan Timeout);

public record SpeechCorePostProcessorItnConfiguration(bool Enabled, string? AlgorithmName, TimeSpan Timeout);

public class SpeechCoreS3Configuration : S3Configuration
{
    public string? BucketName { get; init; }
}

public class StreamRecognitionConfiguration
{
    public string? ServiceName { get; init; }
    public string? Algorithm { get; init; }
    /// <summary>
    /// Has no initializer, so it stays null when the bound section lacks it.
    /// </summary>
    public StreamRecognitionPostprocessingConfiguration Postprocessing { get; init; }
}

public record StreamRecognitionPostprocessingConfiguration
{
    public bool Enabled { get; init; }
    public TimeSpan TimeBudget { get; init; }
}
