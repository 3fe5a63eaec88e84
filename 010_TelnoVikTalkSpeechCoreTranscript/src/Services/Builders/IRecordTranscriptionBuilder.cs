/*
 * Maps one stored transcription document to the RecordTranscription model.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
using TelnoVik.Talk.SpeechCore.Transcript.Models;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;

public interface IRecordTranscriptionBuilder
{
    RecordTranscription Build(RecordingTranscriptionResult dbo);
}
