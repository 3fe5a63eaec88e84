/*
 * Creates new post-processing task documents in one of two ways: for an uploaded file, from its
 * name, Drive2 path and summary request, or for a record that arrives with a ready transcription.
 */
using System;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
using TelnoVik.Talk.SpeechCore.Transcript.Models;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;

public interface IRecordingPostProcessingTaskBuilder
{
    /// <summary>
    /// Receives the summary request as the RecordSummarizationParameters model, whereas the stored
    /// task holds RecordSummarizationParametersDbo.
    /// </summary>
    RecordingPostProcessingTask Build(
        Guid recordId,
        string fileName,
        string drive2Path,
        RecordSummarizationParameters summarizationParameters);

    RecordingPostProcessingTask BuildWithTranscription(Guid recordId, string name, TranscriptionResult transcription);
}
