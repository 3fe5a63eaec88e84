/*
 * Wires the transcript module to MongoDB in a database whose name holds a fresh GUID, then checks
 * the record and summary services. The provider is static, so all tests share it and use new
 * record ids to stay apart. Transcript builds a one-track, one-chunk transcription whose fields
 * individual tests then break to test validation. The summary test writes a summarization result
 * and a processing step straight through the repositories, putting them in the state
 * GetLastSummaryAsync reports as finished.
 */
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.SpeechCore.Common.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
using TelnoVik.Talk.SpeechCore.Transcript.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Repositories;
using TelnoVik.Talk.SpeechCore.Transcript.Services;
using TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;
using Xunit;

namespace TelnoVik.Talk.SpeechCore.Transcript.Tests;

/// <summary>
/// Runs the transcript module against MongoDB (the mongo stand-in on 127.0.0.1:27017, or MONGO_URL), in a fresh database.
/// </summary>
public class TranscriptStorageTests
{
    /// <summary>
    /// Built once for the class; every test resolves its services from this one provider.
    /// </summary>
    private static readonly IServiceProvider Services = Build();

    private static IServiceProvider Build()
    {
        var mongo = Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true";
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["MongoDb:CommonConnectionString"] = mongo.Replace("/?", $"/transcript_tests_{Guid.NewGuid():N}?"),
            ["SpeechCoreSettings:ServiceAuthorPortalUserId"] = Guid.NewGuid().ToString(),
        }).Build();
        var services = new ServiceCollection().AddLogging().AddTranscriptMongoDbContext(configuration).AddSpeechCoreSettings(configuration);
        // Replaces the file-path service with NoFiles, whose every call throws
        // NotSupportedException, so these tests stay on paths that do not prepare record files.
        services.AddSingleton<IRecordFileDrive2Initializer, NoFiles>();
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<TranscriptModule>();
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// One diarized track "t1" named "Speaker 1" with a single chunk from 0 to 2 seconds and one
    /// alternative holding text; Words keeps its default.
    /// </summary>
    private static TranscriptionResult Transcript(string text) => new()
    {
        Tracks =
        [
            new TranscriptionTrack
            {
                Id = "t1", Name = "Speaker 1", IsDiarized = true,
                Chunks = [new TranscriptionChunk { Id = "c1", StartTime = TimeSpan.Zero, EndTime = TimeSpan.FromSeconds(2), Alternatives = [new TranscriptionAlternative { Transcript = text }] }],
            },
        ],
    };

    /// <summary>
    /// stored is read before the rename, so it keeps the original text, while renamed must show the
    /// new name, the speaker key and the renamed flag on track t1.
    /// </summary>
    [Fact]
    public async Task Transcription_is_stored_read_back_and_its_speaker_renamed()
    {
        var records = Services.GetRequiredService<ISpeechCoreRecordService>();
        var recordId = Guid.NewGuid();

        await records.CreateWithTranscriptionAsync(recordId, new RecordWithTranscriptionForm { Name = "Standup", Transcription = Transcript("hello team") });
        var stored = await records.GetLastTranscriptionAsync(recordId);
        await records.UpdateSpeakerInfoAsync(recordId, stored!.TranscriptionId, "t1", "Anna", "anna-key", true);
        var renamed = await records.GetLastTranscriptionAsync(recordId);

        Assert.Equal("hello team", stored.Transcription.Tracks[0].Chunks[0].Alternatives[0].Transcript);
        Assert.Equal(RecordTranscriptionAuthorType.User, stored.AuthorType);
        Assert.Equal(("Anna", "anna-key", true), (renamed!.Transcription.Tracks[0].Name, renamed.Transcription.Tracks[0].SpeakerId, renamed.Transcription.Tracks[0].IsRenamed));
        Assert.Equal("Standup", (await records.GetRecordAsync(recordId)).Name);
    }

    [Fact]
    public async Task Invalid_transcription_form_is_rejected_with_every_error()
    {
        var records = Services.GetRequiredService<ISpeechCoreRecordService>();
        var form = new RecordWithTranscriptionForm { Name = "x", Transcription = Transcript("") };
        // Together with the empty text, this gives two validation failures in one form.
        form.Transcription.Tracks[0].Chunks[0].EndTime = null;

        // All failures are joined into one message in rule order, separated by "; ", so rewording
        // or reordering the rules breaks this exact-string assertion.
        var error = await Assert.ThrowsAsync<ArgumentException>(() => records.CreateWithTranscriptionAsync(Guid.NewGuid(), form));

        Assert.Equal("'End Time' must be greater than or equal to '0'.; 'Transcript' must not be empty.", error.Message);
    }

    [Fact]
    public async Task Alternative_without_words_is_rejected_as_invalid()
    {
        var records = Services.GetRequiredService<ISpeechCoreRecordService>();
        var form = new RecordWithTranscriptionForm { Name = "x", Transcription = Transcript("hi") };
        // Here only Words fails; the previous test shows the default Words from Transcript passes
        // validation.
        form.Transcription.Tracks[0].Chunks[0].Alternatives[0].Words = null!;

        var error = await Assert.ThrowsAsync<ArgumentException>(() => records.CreateWithTranscriptionAsync(Guid.NewGuid(), form));

        Assert.Equal("'Words' must not be empty.", error.Message);
    }

    /// <summary>
    /// Asking for a Protocol summary first leaves it Pending; storing a result and then marking the
    /// Protocol step Success with the same taskId turns it into Success with the stored chunk.
    /// </summary>
    [Fact]
    public async Task Finished_summary_is_stored_and_read_back()
    {
        var records = Services.GetRequiredService<ISpeechCoreRecordService>();
        var summaries = Services.GetRequiredService<ISpeechCoreSummaryService>();
        var recordId = Guid.NewGuid();
        await records.CreateWithTranscriptionAsync(recordId, new RecordWithTranscriptionForm { Name = "Planning", Transcription = Transcript("plan") });

        await summaries.CreateSummaryAsync(recordId, [SummaryType.Protocol]);
        var pending = await summaries.GetLastSummaryAsync(recordId, SummaryType.Protocol);

        var taskId = Guid.NewGuid();
        var chunk = new RecordSummaryChunk { Type = "text", Result = new RecordSummaryAlternative { Summary = "We plan." }, HiddenStatus = new RecordSummarizationHiddenStatus() };
        await Services.GetRequiredService<IRecordingSummarizationResultRepository>().AddAsync(
            Services.GetRequiredService<IRecordingSummarizationResultBuilder>().Build(recordId, Guid.NewGuid(), taskId, [chunk]));
        await Services.GetRequiredService<IRecordingPostProcessingTaskRepository>().UpdateProcessingStepAsync(recordId,
            new SummarizationProtocolProcessingStep { TaskId = taskId, Status = ProcessingStepStatus.Success });
        var done = await summaries.GetLastSummaryAsync(recordId, SummaryType.Protocol);

        Assert.Equal(ProcessingStepStatus.Pending, pending.Status);
        Assert.Equal(ProcessingStepStatus.Success, done.Status);
        Assert.Equal("We plan.", done.Chunks.Single().Result.Summary);
    }

    /// <summary>
    /// Throws on every call.
    /// </summary>
    private class NoFiles : IRecordFileDrive2Initializer
    {
        public Task<string> PrepareFilePathAsync(Guid recordId, string fileName) => throw new NotSupportedException();
    }
}
