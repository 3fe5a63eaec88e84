using System.Text;
using Drive2.Client.Core;
using Drive2.ServiceModel;
using Xunit;

namespace Drive2.Client.Tests;

public class DocumentsTests(Drive2StandInFixture drive) : IClassFixture<Drive2StandInFixture>
{
    private readonly IDocuments documents = drive.Client.Documents;

    private static DocumentPath NewFolder() => DocumentPath.Arbitrary($"tests/{Guid.NewGuid():N}");

    private static DocumentPath In(DocumentPath folder, string name) => DocumentPath.Arbitrary($"{folder}/{name}");

    [Fact]
    public async Task Document_is_written_read_patched_searched_and_counted()
    {
        var folder = NewFolder();
        var report = In(folder, "report");
        var fields = new Dictionary<string, DriveDocumentValue> { ["title"] = "Quarterly report", ["pages"] = 12 };
        (await documents.WriteAsync(new WriteDocumentRequest(report, fields, new ContentToUpload(Encoding.UTF8.GetBytes("hello"), "text/plain")))).EnsureSuccess();
        (await documents.WriteAsync(new WriteDocumentRequest(In(folder, "memo"), new Dictionary<string, DriveDocumentValue> { ["title"] = "Memo", ["pages"] = 1 }))).EnsureSuccess();

        var read = await documents.GetDocumentAndContentAsync(new GetDocumentRequest(report));
        Assert.Equal("Quarterly report", read.OkResult.Document.Fields["title"].Value);
        Assert.Equal("hello", Encoding.UTF8.GetString(read.OkResult.Content!.ToArray()));
        Assert.Equal("text/plain", read.OkResult.Content.MimeType);

        var patched = await documents.PatchAsync(new PatchDocumentRequest(report, new FieldsPatch(new Dictionary<string, DriveDocumentValue> { ["pages"] = 14 }, ["title"])));
        Assert.Equal(14, patched.OkResult.Fields["pages"].Value);
        Assert.False(patched.OkResult.Fields.ContainsKey("title"));

        var filter = DriveFilter.ByCustomField("pages").MoreOrEqual(10).Or(DriveFilter.ByCustomField("title").IgnoreCasePrefix("mem"));
        var found = await documents.SearchAsync(new SearchDocumentsRequest(new Search(folder) { Filter = filter, SortOn = "pages" }));
        Assert.Equal([$"{folder}/memo", $"{folder}/report"], found.OkResult.Select(d => d.Path.ToString()));

        var count = await documents.CountAsync(new CountDocumentsRequest(new Count(folder) { Filter = DriveFilter.ByCustomField("pages").Less(10) }));
        Assert.Equal(1, count.OkResult.Count);
    }

    [Fact]
    public async Task Refusals_of_the_service_come_back_as_error_results()
    {
        var path = In(NewFolder(), "doc");
        var fields = new Dictionary<string, DriveDocumentValue> { ["state"] = "draft" };
        (await documents.WriteAsync(new WriteDocumentRequest(path, fields))).EnsureSuccess();

        var again = await documents.WriteAsync(new WriteDocumentRequest(path, fields));
        var guarded = await documents.PatchAsync(new PatchDocumentRequest(path, new FieldsPatch(["state"])) { Filter = DriveFilter.ByCustomField("state").Equal("final") });
        var missing = await documents.GetAsync(new GetDocumentRequest(In(NewFolder(), "none")));

        Assert.Equal(ErrorStatus.Conflict, again.ErrorResult.Status);
        Assert.Equal(ErrorStatus.PreconditionFailed, guarded.ErrorResult.Status);
        Assert.Equal(ErrorStatus.NotFound, missing.ErrorResult.Status);
        Assert.Throws<Drive2ClientException>(() => missing.OkResult);
    }

    [Fact]
    public async Task Document_is_read_by_a_link_only_from_a_whitelisted_host()
    {
        var path = In(NewFolder(), "linked");
        (await documents.WriteAsync(new WriteDocumentRequest(path, new Dictionary<string, DriveDocumentValue> { ["n"] = 1 }))).EnsureSuccess();

        var byDrive1Link = await documents.GetAsync(new GetDocumentByUrlRequest(new Uri($"{drive.BaseUrl}v1/contents/{path}/metadata")));

        Assert.Equal(1, byDrive1Link.OkResult.Fields["n"].Value);
        await Assert.ThrowsAsync<Drive2ClientException>(() => documents.GetAsync(new GetDocumentByUrlRequest(new Uri($"http://example.org/drive/v2/documents/{path}"))));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    public async Task Stream_is_uploaded_in_parts_and_read_back(int parallelism)
    {
        var path = In(NewFolder(), "audio");
        var content = Enumerable.Range(0, 2500).Select(i => (byte)(i % 251)).ToArray();
        var strategy = PartsUploadStrategy.Parallel(parallelism, 1000, new ClientBufferPool(1000, parallelism));

        var written = await drive.Client.PartialUploads.WriteDocumentStreamAsync(
            new WriteDocumentStreamRequest(path, new StreamContentToUpload(new MemoryStream(content), "audio/ogg")), strategy, TimeSpan.FromSeconds(10));

        Assert.Equal(2500, written.OkResult.Content!.Length);
        var read = await documents.GetContentStreamAsync(new GetDocumentContentStreamRequest(path));
        var copy = new MemoryStream();
        await read.OkResult.CopyToAsync(copy);
        Assert.Equal(content, copy.ToArray());
    }

    [Fact]
    public async Task Empty_stream_is_not_uploaded()
    {
        var result = await drive.Client.PartialUploads.WriteDocumentStreamAsync(
            new WriteDocumentStreamRequest(In(NewFolder(), "empty"), new StreamContentToUpload(new MemoryStream())), TimeSpan.FromSeconds(10));

        Assert.Equal(ErrorStatus.EmptyContent, result.ErrorResult.Status);
    }
}
