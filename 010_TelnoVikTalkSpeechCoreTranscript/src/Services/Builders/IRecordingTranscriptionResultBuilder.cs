/*
 * Wraps a TranscriptionResult into a stored transcription document, with one method for each
 * author kind it supports: User and SpeechToText.
 */
using System;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;

public interface IRecordingTranscriptionResultBuilder
{
    RecordingTranscriptionResult BuildUser(Guid recordId, Guid transcriptionId, TranscriptionResult transcription);
    RecordingTranscriptionResult BuildSpeechToText(Guid recordId, Guid transcriptionId, TranscriptionResult transcription);
}
