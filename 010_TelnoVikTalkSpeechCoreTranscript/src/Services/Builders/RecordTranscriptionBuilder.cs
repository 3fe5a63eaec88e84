/*
 * Maps a stored transcription result to its API model by copying ids, author type, creation time
 * and transcription; the document Id and UpdatedAt are not carried over.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
using TelnoVik.Talk.SpeechCore.Transcript.Models;
namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;
internal class RecordTranscriptionBuilder
    : IRecordTranscriptionBuilder
{
    public RecordTranscription Build(RecordingTranscriptionResult dbo) =>
        new()
        {
            TranscriptionId = dbo.TranscriptionId,
            RecordId = dbo.RecordId,
            AuthorType = dbo.AuthorType,
            TranscriptionCreatedAt = dbo.TranscriptionCreatedAt,
            Transcription = dbo.Transcription
        };
}
