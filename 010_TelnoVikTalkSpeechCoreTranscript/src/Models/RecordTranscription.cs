/*
 * Model for one transcription of a record, carrying its ids, author type and creation time. The
 * transcription content has no default and must be set by whoever creates the model.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

namespace TelnoVik.Talk.SpeechCore.Transcript.Models;

public class RecordTranscription
{
    public Guid TranscriptionId { get; set; }

    public Guid RecordId { get; set; }

    public RecordTranscriptionAuthorType AuthorType { get; set; }

    public DateTime TranscriptionCreatedAt { get; set; }

    public TranscriptionResult Transcription { get; set; } = null!;
}
