/*
 * Record-level operations of the transcript module. It creates, fetches and deletes
 * post-processing tasks and confirms uploads with a file size. It also reads the latest
 * transcription for one record or a batch, and edits speaker details inside a stored
 * transcription.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Models;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services;

public interface ISpeechCoreRecordService
{
    Task<RecordingPostProcessingTask> GetRecordAsync(Guid recordId);

    Task<RecordingPostProcessingTask> CreateAsync(
        Guid recordId,
        string fileName,
        RecordSummarizationParameters? summarizationParameters = null);

    Task ConfirmFileUploadAsync(Guid recordId, long fileSize);

    Task<RecordingPostProcessingTask> DeleteAsync(Guid recordId);

    Task<RecordTranscription?> GetLastTranscriptionAsync(Guid recordId);

    Task<RecordingPostProcessingTask> CreateWithTranscriptionAsync(Guid recordId, RecordWithTranscriptionForm form);

    /// <summary>
    /// trackId and chunkId are the string Ids of TranscriptionTrack and TranscriptionChunk; both
    /// edits return a RecordTranscription model.
    /// </summary>
    Task<RecordTranscription> UpdateSpeakerInfoAsync(Guid recordId, Guid transcriptionId, string trackId, string newName, string newUserKey, bool isRenamed);
    Task<RecordTranscription> UpdateChunkSpeakerInfoAsync(Guid recordId, Guid transcriptionId, string chunkId, string newName, string newUserKey);

    Task<List<RecordTranscription>> GetLastTranscriptionBatchAsync(Guid[] recordIds);
}
