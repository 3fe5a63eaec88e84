/*
 * Exports a recording's transcript as text through the speech-core and recordings modules, set up
 * by SpeechCoreFixture<ExportModule>. A recording is stored directly in its repository, a
 * transcript is imported through the speech-core client, and a transcription version links the two
 * before the export is requested. The export yields a file name and a stream, or null when there
 * is no finished transcription or no such recording.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Recordings;
using TelnoVik.Talk.Recordings.Domain;
using TelnoVik.Talk.SpeechCore.Services;
using TelnoVik.Talk.SpeechCoreClient;
using TelnoVik.Talk.SpeechCoreClient.Tests;
using Xunit;

namespace TelnoVik.Talk.SpeechCore.Tests;

using Transcript = SpeechCoreClient.Models.Transcript.Transcript;

/// <summary>
/// Registers nothing itself; it only pulls the two modules into the fixture through DependsOn.
/// </summary>
[DependsOn(typeof(SpeechCoreModule), typeof(RecordingsModule))]
public class ExportModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
    }
}

public class TranscriptExportTests(SpeechCoreFixture<ExportModule> fixture) : IClassFixture<SpeechCoreFixture<ExportModule>>
{
    private T Get<T>() where T : notnull => fixture.Services.GetRequiredService<T>();

    /// <summary>
    /// Stores a recording under domain "domain" with a new 32-hex key and PublishVersion 1, and
    /// returns the key for lookups.
    /// </summary>
    private async Task<string> AddRecording(string title)
    {
        var key = Guid.NewGuid().ToString("N");
        await Get<IExtendedRepository<ConferenceRecording>>().AddAsync(new ConferenceRecording
        {
            DomainId = "domain", Key = key, Title = title, CreatedDate = new DateTime(2024, 5, 1), PublishVersion = 1,
        });
        return key;
    }

    /// <summary>
    /// A one-second chunk starting at the given second, with an empty word list.
    /// </summary>
    private static Transcript.Track.Chunk Chunk(int second, string text) =>
        new(Guid.NewGuid().ToString("N"), TimeSpan.FromSeconds(second), TimeSpan.FromSeconds(second + 1), text, []);

    /// <summary>
    /// Chunks start at Anna 1, Boris 3, Boris 5 and Anna 65; the whitespace-only chunk is expected
    /// to be left out, and 65 seconds prints as 00:01:05. The file name drops the colon and
    /// question mark of "Sync: plan?".
    /// </summary>
    [Fact]
    public async Task Transcript_is_exported_as_time_sorted_lines_of_every_track()
    {
        var key = await AddRecording("Sync: plan?");
        var speechCoreId = await Get<ISpeechCoreClient>().ImportTranscriptRecord("Sync", new Transcript
        {
            Tracks =
            [
                new Transcript.Track("a", "Anna", [Chunk(1, "Hello"), Chunk(65, "Bye")]),
                new Transcript.Track("b", "Boris", [Chunk(3, "Hi"), Chunk(5, " ")]),
            ],
        });
        await Get<ITranscriptionService>().CreateVersionTranscribe(key, "domain", 1, speechCoreId!.Value.ToString());

        var (fileName, stream) = (await Get<ITranscriptionExportService>().ExportByRecordingKey("domain", key))!.Value;
        // TrimEnd removes the trailing line break so the split does not end with an empty line;
        // the first line is the header, the rest are entries.
        var lines = (await new StreamReader(stream).ReadToEndAsync()).TrimEnd().Split(Environment.NewLine);

        Assert.Equal("Транскрипция Sync plan.txt", fileName);
        Assert.StartsWith("Транскрипция записи \"Sync: plan?\"", lines[0]);
        Assert.Equal(["00:00:01\tAnna\tHello", "00:00:03\tBoris\tHi", "00:01:05\tAnna\tBye"], lines[1..]);
    }

    /// <summary>
    /// A transcription that was only started, and a key with no recording, both export as null.
    /// </summary>
    [Fact]
    public async Task Recording_without_a_finished_transcription_exports_nothing()
    {
        var key = await AddRecording("Draft");
        await Get<ITranscriptionService>().CreateTranscribe(key, "domain");

        Assert.Null(await Get<ITranscriptionExportService>().ExportByRecordingKey("domain", key));
        Assert.Null(await Get<ITranscriptionExportService>().ExportByRecordingKey("domain", "no-such-key"));
    }
}
