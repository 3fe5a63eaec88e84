/*
 * Stored transcription of a record: string storage Id, transcription and record Guids, author
 * kind, creation time, the full track tree and an update time.
 */
using System;
using Backyard.Data;
using MongoDB.Bson;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

public class RecordingTranscriptionResult : IHasPrimaryKey<string>
{
    public string Id { get; set; } = null!;

    public Guid TranscriptionId { get; set; }
    public Guid RecordId { get; set; }

    public RecordTranscriptionAuthorType AuthorType { get; set; }

    public DateTime TranscriptionCreatedAt { get; set; }

    public TranscriptionResult Transcription { get; set; } = null!;

    public DateTime UpdatedAt { get; set; }
}
