/*
 * Exercises BarrelClient end to end against the HTTP server that BarrelStandInFixture starts, with
 * that one server shared by every test in the class through the xUnit class fixture. xUnit builds
 * a new instance for each test, and each instance gets its own client and a folder path made from
 * a new GUID, so tests never see each other's files even though the server outlives them. Each
 * test uploads through the client and then reads back through download, get, list, copy or delete
 * calls. It checks paths, sizes, content types, ranges, metadata and the status codes carried by
 * BarrelClientException.
 */
using System.Net;
using System.Text;
using Backyard.Barrel.Integration;
using Backyard.Files;
using Backyard.Files.Barrel;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace Backyard.Barrel.Client.Tests;

public class BarrelClientTests(BarrelStandInFixture barrel) : IClassFixture<BarrelStandInFixture>, IDisposable
{
    /// <summary>
    /// The fixture's Url is only set in its InitializeAsync, which xUnit completes before it
    /// constructs the test class, so the field initializer can read it; the client is disposed in
    /// Dispose.
    /// </summary>
    private readonly BarrelClient client = new(new DefaultBarrelClientConfiguration { Host = barrel.Url, ContainerName = "talk files", ApiKey = BarrelStandInFixture.ApiKey });
    /// <summary>
    /// A GUID in "N" format has 32 hex digits and no dashes, so each test keeps its files under its
    /// own prefix and can reuse fixed names like a.txt without clashing.
    /// </summary>
    private readonly string folder = $"tests/{Guid.NewGuid():N}";

    public void Dispose() => client.Dispose();

    private static MemoryStream Text(string text) => new(Encoding.UTF8.GetBytes(text));

    /// <summary>
    /// The StreamReader owns result.Content and disposes it along with itself, so a download result
    /// can be read only once.
    /// </summary>
    private static async Task<string> Read(BarrelDownloadResult result)
    {
        using var reader = new StreamReader(result.Content);
        return await reader.ReadToEndAsync();
    }

    [Fact]
    public async Task Upload_stores_the_file_and_replaces_it_only_with_overwrite()
    {
        // The second upload to the same name with overwrite false must fail, while the third, with
        // overwrite true, replaces the 5-byte body with a 12-byte one.
        var stored = await client.UploadFileAsync(Text("hello"), folder, "a.txt", null, overwrite: false);
        var refused = await Assert.ThrowsAsync<BarrelClientException>(() => client.UploadFileAsync(Text("other"), folder, "a.txt", null, overwrite: false));
        await client.UploadFileAsync(Text("hello, world"), folder, "a.txt", null, overwrite: true);

        // Paths come back with a leading slash although the folder was passed without one; the
        // size 5 is the byte count of "hello".
        Assert.Equal(($"/{folder}/a.txt", 5L, "text/plain"), (stored.StoredItems.Single().Path, stored.StoredItems.Single().Size, stored.StoredItems.Single().ContentType));
        Assert.Equal(HttpStatusCode.Conflict, refused.StatusCode);
        Assert.NotNull(refused.Error.RequestId);
        // The download path has no leading slash yet addresses the same file; a range length of
        // 12, the size of "hello, world", shows that the overwrite took effect.
        var download = await client.DownloadFileAsync($"{folder}/a.txt");
        Assert.Equal(("text/plain", 12L), (download.ContentType, download.Range.Length));
        Assert.Equal("hello, world", await Read(download));
    }

    [Fact]
    public async Task Download_returns_the_requested_ranges()
    {
        // Ten bytes with one digit at each position, so every expected substring shows exactly
        // which byte offsets were returned.
        await client.UploadFileAsync(Text("0123456789"), folder, "digits.txt", null, false);

        // RangeValue(2, 4) includes both ends, so offsets 2, 3 and 4 give "234", while
        // Range.Length reports the whole file's 10 bytes, not the length of the slice.
        var middle = await client.DownloadFileAsync($"{folder}/digits.txt", new RangeValue(2, 4));
        // A null start with 3 asks for the last three bytes: offsets 7 to 9 give "789", and
        // Range.From reports the resolved start, 7.
        var suffix = await client.DownloadFileAsync($"{folder}/digits.txt", new RangeValue(null, 3));
        // A start of 8 with no end reads to the end of the file: offsets 8 and 9 give "89".
        var open = await client.DownloadFileAsync($"{folder}/digits.txt", new RangeValue(8, null));

        Assert.Equal(("234", 2L, 4L, 10L), (await Read(middle), middle.Range.From, middle.Range.To, middle.Range.Length));
        Assert.Equal(("789", 7L), (await Read(suffix), suffix.Range.From));
        Assert.Equal("89", await Read(open));
    }

    [Fact]
    public async Task Metadata_is_stored_on_upload_and_patched()
    {
        await client.UploadFileAsync(Text("hello"), folder, "a.txt", new Dictionary<string, string> { ["author"] = "ann" }, false);

        // The patch adds the state key without removing the author key set at upload, so the
        // stored metadata becomes the union of both.
        await client.PatchFileMetadataAsync($"{folder}/a.txt", new Dictionary<string, string> { ["state"] = "reviewed" });

        var file = await client.GetFileAsync($"{folder}/a.txt");
        Assert.Equal(($"/{folder}/a.txt", 5L), (file.Path, file.Size));
        Assert.Equal(new Dictionary<string, string> { ["author"] = "ann", ["state"] = "reviewed" }, file.Metadata);
    }

    [Fact]
    public async Task Folder_is_listed_by_pages()
    {
        // The files are uploaded out of order, so the page assertions show that the listing is
        // sorted by path, not by upload time.
        foreach (var name in new[] { "c.txt", "a.txt", "b.txt" })
            await client.UploadFileAsync(Text(name), folder, name, null, false);
        // This subfolder file must not appear in the parent's listing, which is why only three
        // files are split across the pages.
        await client.UploadFileAsync(Text("nested"), $"{folder}/sub", "d.txt", null, false);

        // Page numbers start at 1 and each page holds 2 entries, so the three direct files give
        // pages of 2, 1 and 0 entries.
        var pages = new[] { await client.GetFilesAsync(folder, 1, 2), await client.GetFilesAsync(folder, 2, 2), await client.GetFilesAsync(folder, 3, 2) };

        Assert.Equal([$"/{folder}/a.txt", $"/{folder}/b.txt"], pages[0].Select(f => f.Path));
        Assert.Equal([$"/{folder}/c.txt"], pages[1].Select(f => f.Path));
        Assert.Empty(pages[2]);
    }

    [Fact]
    public async Task Copy_duplicates_the_file_but_not_over_an_existing_one()
    {
        await client.UploadFileAsync(Text("hello"), folder, "a.txt", new Dictionary<string, string> { ["author"] = "ann" }, false);

        // The first copy creates b.txt; repeating it with overwrite false must fail with 409
        // Conflict because b.txt now exists.
        var copy = await client.CopyFileAsync($"{folder}/a.txt", $"{folder}/b.txt", overwrite: false);
        var refused = await Assert.ThrowsAsync<BarrelClientException>(() => client.CopyFileAsync($"{folder}/a.txt", $"{folder}/b.txt", overwrite: false));

        // The copy takes on the source's size and its author metadata entry.
        Assert.Equal(($"/{folder}/b.txt", 5L, "ann"), (copy.Path, copy.Size, copy.Metadata["author"]));
        Assert.Equal("hello", await Read(await client.DownloadFileAsync($"{folder}/b.txt")));
        Assert.Equal(HttpStatusCode.Conflict, refused.StatusCode);
    }

    [Fact]
    public async Task Deleted_file_reads_as_not_found()
    {
        await client.UploadFileAsync(Text("hello"), folder, "a.txt", null, false);

        // After a permanent delete, get and download return null rather than throwing, while a
        // second delete throws with 404.
        await client.DeleteFileAsync($"{folder}/a.txt", permanently: true);

        Assert.Null(await client.GetFileAsync($"{folder}/a.txt"));
        Assert.Null(await client.DownloadFileAsync($"{folder}/a.txt"));
        var error = await Assert.ThrowsAsync<BarrelClientException>(() => client.DeleteFileAsync($"{folder}/a.txt"));
        Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
    }

    [Fact]
    public async Task Transcoding_status_is_read_from_the_file_metadata()
    {
        await client.UploadFileAsync(Text("video"), folder, "v.mp4", null, false);
        // The status is stored as a JSON string under MetadataKeys.TranscodingKey using
        // JsonSettingsFactory.Default, and GetTranscodingInfo parses it back from the file's
        // metadata; the assertions check it field by field.
        var status = new TranscodingInfo(TranscodingStatus.Complete, 100, 12, "16:9", 720,
            [new FileTranscodingInfo($"{folder}/v/720.mp4", "720p", TranscodingStatus.Complete, 100)], null, null);
        await client.PatchFileMetadataAsync($"{folder}/v.mp4", new Dictionary<string, string>
            { [MetadataKeys.TranscodingKey] = JsonConvert.SerializeObject(status, JsonSettingsFactory.Default) });

        var info = (await client.GetFileAsync($"{folder}/v.mp4")).GetTranscodingInfo();

        Assert.Equal((TranscodingStatus.Complete, 12, "16:9", 720), (info.Status, info.Duration, info.AspectRatio, info.FrameHeight));
        Assert.Equal(("720p", TranscodingStatus.Complete), (info.Files.Single().Quality, info.Files.Single().Status));
    }

    [Fact]
    public async Task File_storage_registered_by_the_module_uploads_lists_copies_and_downloads()
    {
        // The module registers the storage services, and ConfigureBarrel supplies the host and a
        // container named "files" with its API key; GetStorage then picks that container by name.
        var services = new ServiceCollection();
        new BarrelFileStorageModule().ConfigureDependencies(services);
        services.ConfigureBarrel(c =>
        {
            c.Host = barrel.Url;
            c.Containers.Add(new ContainerConfiguration { ContainerName = "files", ApiKey = BarrelStandInFixture.ApiKey });
        });
        using var provider = services.BuildServiceProvider();
        var storage = provider.GetRequiredService<IFileStorageFactory>().GetStorage("files");

        var uploaded = await storage.UploadFileAsync(Text("hello"), $"{folder}/a.txt");
        // The copy receives new metadata, and the copied file reports the state entry.
        var copy = await storage.CopyFileAsync($"{folder}/a.txt", $"{folder}/b.txt", new Dictionary<string, string> { ["state"] = "copied" });
        var listed = await storage.GetFilesAsync(folder);
        // FileRange(1, 3, null) on the 5-byte "hello" selects offsets 1 to 3, giving "ell", while
        // Range.Length still reports the full 5 bytes.
        var part = await storage.DownloadFileAsync($"{folder}/b.txt", new FileRange(1, 3, null));

        Assert.Equal(($"/{folder}/a.txt", 5L), (uploaded.Path, uploaded.Size));
        Assert.Equal("copied", copy.Metadata["state"]);
        // The listing holds exactly a.txt and b.txt in path order.
        Assert.Equal([$"/{folder}/a.txt", $"/{folder}/b.txt"], listed.Select(f => f.Path));
        using (var reader = new StreamReader(part.Content))
            Assert.Equal(("ell", 5L), (await reader.ReadToEndAsync(), part.Range.Length));
    }
}
