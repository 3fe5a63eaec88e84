/*
 * Yields a path string for a record's file, the kind of value that RecordFile.Drive2Path holds.
 */
using System;
using System.Threading.Tasks;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services;

public interface IRecordFileDrive2Initializer
{
    Task<string> PrepareFilePathAsync(Guid recordId, string fileName);
}
