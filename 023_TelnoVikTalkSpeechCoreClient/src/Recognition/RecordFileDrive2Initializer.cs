/*
 * Builds a storage path for a record's file by stripping disallowed characters from the name, then
 * has the provider prepare it with a seven-day lifetime.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using TelnoVik.Talk.SpeechCore.Transcript.Services;

namespace TelnoVik.Talk.SpeechCoreClient.Recognition;

internal sealed partial class RecordFileDrive2Initializer(ILongRunningRecognizerProvider recognizer) : IRecordFileDrive2Initializer
{
    public Task<string> PrepareFilePathAsync(Guid recordId, string fileName)
    {
        // For example, "my file (1).mp3" becomes "myfile1.mp3", and the path becomes the record id
        // as 32 hex digits without dashes, a slash, then "myfile1.mp3".
        var cleanName = FileNameRegex().Replace(fileName, string.Empty);
        return recognizer.PrepareMediaDrive2PathAsync($"{recordId:N}/{cleanName}", DaysToLive);
    }

    [GeneratedRegex(@"[^\w\.\-]", RegexOptions.IgnoreCase)]
    private static partial Regex FileNameRegex();

    private const int DaysToLive = 7;
}
