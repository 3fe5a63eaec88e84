/*
 * Holds two independent tests. The first stores form uploads through FileUploader and a real
 * FilesService: file metadata goes to a MongoDB database with a random name, and bytes go to
 * MemoryStorage. It checks image dimensions, document size and stored content. The second builds a
 * poll with two ballots and checks the counts and choice flags that ToTalkPoll produces.
 * MemoryStorage only implements uploading. Any other storage call throws NotSupportedException and
 * fails the test.
 */
using Backyard.Data.MongoDb;
using Backyard.Files;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.Files;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Polls.Models;
using TelnoVik.Talk.Web.Extensions;
using TelnoVik.Talk.Web.FormHandling;
using FileInfo = Backyard.Files.FileInfo;

namespace TelnoVik.Talk.Web.Tests;

/// <summary>
/// The upload test needs MongoDB (or the stand-in) on 127.0.0.1:27017, or MONGO_URL.
/// </summary>
public class WebTests
{
    /// <summary>
    /// A PNG image that the upload test expects to be read as 3 by 2 pixels.
    /// </summary>
    private const string Png3x2 = "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg==";

    [Fact]
    public async Task Uploaded_form_files_are_stored_and_shown_as_image_and_document()
    {
        var storage = new MemoryStorage();
        var filesService = BuildFilesService(storage);
        var uploader = new FileUploader(filesService, new UserDomain { Id = "domain" }, "user");

        await uploader.Upload("a.png", "image/png", new MemoryStream(Convert.FromBase64String(Png3x2)));
        await uploader.Upload("notes.txt", "text/plain", new MemoryStream("hello"u8.ToArray()));
        // The assertions read the metas in upload order: the image first, the text file second.
        var metas = uploader.GetMeta().Select(f => f.ToTalkFileMeta()).ToArray();

        // Only the image gets a width and height; the text file gets null for both.
        Assert.Equal([(3, 2), (null, null)], metas.Select(m => (m.Width, m.Height)));
        Assert.Equal(5, metas[1].Size);
        // Bytes are expected under the key "domain/" followed by the file's Id. "domain" is the
        // UserDomain Id given to the uploader.
        Assert.Equal("hello", System.Text.Encoding.UTF8.GetString(storage.Files[$"domain/{metas[1].Id}"]));
    }

    [Fact]
    public void Poll_counts_ballots_while_options_count_picks_and_mark_the_current_users_choice()
    {
        var voter = UserInfo.Create("u1", null, null, "k1", "l1");
        // A poll with two options. The registered voter picks both a and b; the anonymous guest
        // picks only a.
        var poll = Poll.Create("p", "domain", "room", "Когда?", false, true, false, voter,
                               [PollOption.Create("a", "Утром", 0, false), PollOption.Create("b", "Вечером", 1, false)]);
        Vote[] votes =
        [
            Vote.Create("p", "domain", ["a", "b"], voter),
            Vote.Create("p", "domain", ["a"], UserInfo.CreateAnonymous("Гость", "anon")),
        ];

        // The guest is the current user. VotesCount counts ballots, so it is 2. Option a has two
        // picks and b has one. Only a was picked by the guest, so a alone has IsChosenByUser set.
        var talkPoll = poll.ToTalkPoll(votes, votes.GroupByOptions(), null, UserInfo.CreateAnonymous("Гость", "anon"));

        Assert.Equal(2, talkPoll.VotesCount);
        Assert.Equal([(2, true), (1, false)], talkPoll.Options.Select(o => (o.VotesCount, o.IsChosenByUser)));
    }

    private static IFilesService BuildFilesService(MemoryStorage storage)
    {
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_web_tests_" + Guid.NewGuid().ToString("N")[..8],
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        // The storage instance is registered as the file storage factory. GetStorage returns that
        // same instance for any storage name.
        var services = new ServiceCollection().AddLogging().AddSingleton<IFileStorageFactory>(storage);
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration);
        new FilesModule().ConfigureDependencies(services);
        return services.BuildServiceProvider().GetRequiredService<IFilesService>();
    }

    private class MemoryStorage : IFileStorageFactory, IFileStorage
    {
        public readonly Dictionary<string, byte[]> Files = new();

        public IFileStorage GetStorage(string storageName) => this;

        /// <summary>
        /// Copies the whole stream into memory and keeps the bytes under filePath. The returned
        /// FileInfo takes its size from the copy.
        /// </summary>
        public Task<FileInfo> UploadFileAsync(Stream stream, string filePath, IDictionary<string, string> metadata = null, bool overwrite = false)
        {
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            Files[filePath] = copy.ToArray();
            return Task.FromResult(new FileInfo(filePath, "", copy.Length, DateTime.UtcNow, new Dictionary<string, string>()));
        }

        /// <summary>
        /// Every storage member below throws, so only UploadFileAsync can take part in a test.
        /// </summary>
        public Task<FileInfo[]> GetFilesAsync(string folderPath) => throw new NotSupportedException();
        public Task<FileInfo> GetFileAsync(string filePath) => throw new NotSupportedException();
        public Task<FileInfo> CopyFileAsync(string srcFilePath, string dstFilePath, IDictionary<string, string> metadata = null) => throw new NotSupportedException();
        public Task<DownloadFileResult> DownloadFileAsync(string filePath) => throw new NotSupportedException();
        public Task<DownloadFileResult> DownloadFileAsync(string filePath, FileRange fileRange) => throw new NotSupportedException();
        public Task DeleteFileAsync(string filePath, bool permanently = false) => throw new NotSupportedException();
        public Task MoveToAsync(string filePath, string newPath) => throw new NotSupportedException();
    }
}
