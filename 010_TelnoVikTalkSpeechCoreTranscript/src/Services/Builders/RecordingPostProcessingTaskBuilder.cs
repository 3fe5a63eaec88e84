/*
 * Creates new post-processing task documents keyed by the record GUID's string form and attributed
 * to a service author read from configuration. Build covers an uploaded file and seeds the
 * pipeline with one summary step only when summarization is requested. BuildWithTranscription
 * covers an already transcribed record with no file: it marks transcription as finished and leaves
 * the pipeline empty.
 */
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.SpeechCore.Common.Configuration;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
using TelnoVik.Talk.SpeechCore.Transcript.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Models;
namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;
public class RecordingPostProcessingTaskBuilder
    : IRecordingPostProcessingTaskBuilder
{
    private readonly Guid _serviceAuthorPortalUserId;
    public RecordingPostProcessingTaskBuilder(
        SpeechCoreConfiguration configuration)
    {
        // A missing author id makes construction fail with ConfigurationException, so no instance
        // exists without it.
        _serviceAuthorPortalUserId = configuration.ServiceAuthorPortalUserId
                                    ?? throw new ConfigurationException(
                                        "Настройка SpeechCoreSettings:ServiceAuthorPortalUserId не заполнена");
    }
    public RecordingPostProcessingTask Build(
        Guid recordId,
        string fileName,
        string drive2Path,
        RecordSummarizationParameters? summarizationParameters) =>
        new()
        {
            Id = recordId.ToString(),
            RecordId = recordId,
            Name = fileName,
            File = new RecordFile
            {
                Name = fileName,
                Drive2Path = drive2Path,
            },
            AuthorPortalUserId = _serviceAuthorPortalUserId,
            RecordCreatedAt = DateTime.UtcNow,
            ProcessingPipeline = BuildProcessingPipeline(summarizationParameters),
        };
    public RecordingPostProcessingTask BuildWithTranscription(
        Guid recordId,
        string name,
        TranscriptionResult transcription)
    {
        // One timestamp serves as start, finish and creation time, so all three are identical.
        var now = DateTime.UtcNow;
        return new RecordingPostProcessingTask
        {
            Id = recordId.ToString(),
            RecordId = recordId,
            Name = name,
            File = null,
            IsPreTranscribed = true,
            TranscribingMeta = new RecordTranscribingMeta
            {
                Status = RecordTranscribingStatus.Success,
                StartedAt = now,
                FinishedAt = now,
            },
            AuthorPortalUserId = _serviceAuthorPortalUserId,
            RecordCreatedAt = now,
            ProcessingPipeline = [],
        };
    }
    private static List<ProcessingStep> BuildProcessingPipeline(
        RecordSummarizationParameters? formSummarizationParameters)
    {
        var result = new List<ProcessingStep>();
        // Null parameters, or RequiresSummary false or null, give an empty pipeline; when it is
        // true, Type is read through Value and so must be set.
        if (formSummarizationParameters?.RequiresSummary == true)
        {
            result.Add(formSummarizationParameters.Type.Value.ToProcessingStep());
        }
        return result;
    }
}
