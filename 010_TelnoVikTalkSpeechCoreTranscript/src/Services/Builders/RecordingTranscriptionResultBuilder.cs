/*
 * Creates transcription result documents for a record that differ only in author type: user or
 * speech-to-text. Both public methods delegate to one private builder. It uses the transcription
 * GUID string as the document Id and sets creation and update times to the same UTC instant.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;
public class RecordingTranscriptionResultBuilder
    : IRecordingTranscriptionResultBuilder
{
    public RecordingTranscriptionResult BuildUser(
        Guid recordId,
        Guid transcriptionId,
        TranscriptionResult transcription) =>
        Build(recordId, transcriptionId, transcription, RecordTranscriptionAuthorType.User);
    public RecordingTranscriptionResult BuildSpeechToText(
        Guid recordId,
        Guid transcriptionId,
        TranscriptionResult transcription) =>
        Build(recordId, transcriptionId, transcription, RecordTranscriptionAuthorType.SpeechToText);
    /// <summary>
    /// Shared by both author types, so Id and TranscriptionId always match.
    /// </summary>
    private static RecordingTranscriptionResult Build(
        Guid recordId,
        Guid transcriptionId,
        TranscriptionResult transcription,
        RecordTranscriptionAuthorType authorType)
    {
        var now = DateTime.UtcNow;
        return new RecordingTranscriptionResult
        {
            Id = transcriptionId.ToString(),
            TranscriptionId = transcriptionId,
            RecordId = recordId,
            AuthorType = authorType,
            TranscriptionCreatedAt = now,
            UpdatedAt = now,
            Transcription = transcription
        };
    }
}
