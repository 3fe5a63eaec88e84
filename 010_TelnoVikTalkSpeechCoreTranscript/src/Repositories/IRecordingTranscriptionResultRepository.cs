/*
 * Repository contract for stored transcriptions: lookup by transcription Guid, listing for one or
 * many records, whole-document update and bulk delete by transcription ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

namespace TelnoVik.Talk.SpeechCore.Transcript.Repositories;

public interface IRecordingTranscriptionResultRepository : IExtendedRepository<RecordingTranscriptionResult>
{
    /// <summary>
    /// Takes the TranscriptionId Guid, not the string Id of the stored document.
    /// </summary>
    Task<RecordingTranscriptionResult?> GetById(Guid transcriptionId);
    Task<List<RecordingTranscriptionResult>> GetAllByRecordIdAsync(Guid recordId);
    Task<List<RecordingTranscriptionResult>> GetAllByRecordIdsAsync(IEnumerable<Guid> recordIds);

    Task UpdateAsync(RecordingTranscriptionResult transcription);
    Task DeleteByIdsAsync(IEnumerable<Guid> transcriptionIds);
}
