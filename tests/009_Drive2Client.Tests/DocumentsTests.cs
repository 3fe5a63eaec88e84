/*
 * Exercises the document, view, newsfeed and partial-upload clients against the server that
 * Drive2StandInFixture starts. Every test writes under a new folder named from a GUID, so searches
 * and counts on a folder only see that test's documents. Outcomes are read through OkResult,
 * ErrorResult and EnsureSuccess. An error the service reports comes back as an error result, while
 * OkResult on such a result, and a link from a host that is not allowed, throw
 * Drive2ClientException.
 */
using System.Text;
using Drive2.Client.Core;
using Drive2.ServiceModel;
using Drive2.ServiceModel.Newsfeed;
using Xunit;

namespace Drive2.Client.Tests;

/// <summary>
/// With IClassFixture, xUnit creates one fixture for all tests in the class and passes it to each
/// test instance.
/// </summary>
public class DocumentsTests(Drive2StandInFixture drive) : IClassFixture<Drive2StandInFixture>
{
    private readonly IDocuments documents = drive.Client.Documents;

    /// <summary>
    /// Produces paths such as "tests/" followed by 32 hex digits, since the N format drops the
    /// dashes.
    /// </summary>
    private static DocumentPath NewFolder() => DocumentPath.Arbitrary($"tests/{Guid.NewGuid():N}");

    /// <summary>
    /// Joins through the folder's string form, so a name like "archive/delta" yields a nested path.
    /// </summary>
    private static DocumentPath In(DocumentPath folder, string name) => DocumentPath.Arbitrary($"{folder}/{name}");

    /// <summary>
    /// After the patch, report has pages 14 and no title, memo keeps pages 1 and title "Memo";
    /// report matches pages &gt;= 10, memo matches the case-insensitive "mem" prefix, and sorting
    /// on pages gives memo (1) then report (14). The count of pages &lt; 10 finds only memo, so it
    /// is 1.
    /// </summary>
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

        // The second FieldsPatch argument lists fields to remove, which is why title is absent
        // afterwards.
        var patched = await documents.PatchAsync(new PatchDocumentRequest(report, new FieldsPatch(new Dictionary<string, DriveDocumentValue> { ["pages"] = 14 }, ["title"])));
        Assert.Equal(14, patched.OkResult.Fields["pages"].Value);
        Assert.False(patched.OkResult.Fields.ContainsKey("title"));

        var filter = DriveFilter.ByCustomField("pages").MoreOrEqual(10).Or(DriveFilter.ByCustomField("title").IgnoreCasePrefix("mem"));
        var found = await documents.SearchAsync(new SearchDocumentsRequest(new Search(folder) { Filter = filter, SortOn = "pages" }));
        Assert.Equal([$"{folder}/memo", $"{folder}/report"], found.OkResult.Select(d => d.Path.ToString()));

        var count = await documents.CountAsync(new CountDocumentsRequest(new Count(folder) { Filter = DriveFilter.ByCustomField("pages").Less(10) }));
        Assert.Equal(1, count.OkResult.Count);
    }

    /// <summary>
    /// A second write to an existing path gives Conflict, a patch whose filter wants state "final"
    /// while it is "draft" gives PreconditionFailed, and a read of an absent path gives NotFound.
    /// </summary>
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
        // OkResult on an error result throws instead of returning a default.
        Assert.Throws<Drive2ClientException>(() => missing.OkResult);
    }

    /// <summary>
    /// A link of the form base URL + "v1/contents/{path}/metadata" on the fixture's host is
    /// accepted; a link on example.org makes GetAsync throw rather than return an error result.
    /// </summary>
    [Fact]
    public async Task Document_is_read_by_a_link_only_from_a_whitelisted_host()
    {
        var path = In(NewFolder(), "linked");
        (await documents.WriteAsync(new WriteDocumentRequest(path, new Dictionary<string, DriveDocumentValue> { ["n"] = 1 }))).EnsureSuccess();

        var byDrive1Link = await documents.GetAsync(new GetDocumentByUrlRequest(new Uri($"{drive.BaseUrl}v1/contents/{path}/metadata")));

        Assert.Equal(1, byDrive1Link.OkResult.Fields["n"].Value);
        await Assert.ThrowsAsync<Drive2ClientException>(() => documents.GetAsync(new GetDocumentByUrlRequest(new Uri($"http://example.org/drive/v2/documents/{path}"))));
    }

    /// <summary>
    /// Copying beta to gamma and then moving gamma into archive under the name delta should carry
    /// fields and content along, leave gamma absent and leave beta in place.
    /// </summary>
    [Fact]
    public async Task Document_is_copied_and_moved()
    {
        var folder = NewFolder();
        var beta = In(folder, "beta");
        (await documents.WriteAsync(new WriteDocumentRequest(beta, new Dictionary<string, DriveDocumentValue> { ["n"] = 1 }, new ContentToUpload(Encoding.UTF8.GetBytes("hi"), "text/plain")))).EnsureSuccess();

        (await documents.CopyAsync(new CopyDocumentRequest(new Copy(beta, In(folder, "gamma"))))).EnsureSuccess();
        (await documents.MoveAsync(new MoveDocumentRequest(new Move(In(folder, "gamma"), In(folder, "archive"), "delta")))).EnsureSuccess();

        var delta = await documents.GetDocumentAndContentAsync(new GetDocumentRequest(In(folder, "archive/delta")));
        Assert.Equal(1, delta.OkResult.Document.Fields["n"].Value);
        Assert.Equal("hi", Encoding.UTF8.GetString(delta.OkResult.Content!.ToArray()));
        Assert.Equal(ErrorStatus.NotFound, (await documents.GetAsync(new GetDocumentRequest(In(folder, "gamma")))).ErrorResult.Status);
        (await documents.GetAsync(new GetDocumentRequest(beta))).EnsureSuccess();
    }

    /// <summary>
    /// Reading through the link works while it exists; after DeletePublicLinkAsync the same Uri
    /// gives NotFound.
    /// </summary>
    [Fact]
    public async Task Document_is_read_by_a_public_link_until_the_link_is_deleted()
    {
        var path = In(NewFolder(), "shared");
        (await documents.WriteAsync(new WriteDocumentRequest(path, new Dictionary<string, DriveDocumentValue> { ["n"] = 2 }))).EnsureSuccess();

        var link = (await documents.CreatePublicLinkAsync(new CreateLinkRequest(new LinkInfo(path)))).OkResult;
        Assert.Equal(2, (await documents.GetAsync(new GetDocumentByUrlRequest(link.Uri))).OkResult.Fields["n"].Value);

        (await documents.DeletePublicLinkAsync(new DeletePublicLinkRequest(link.Id))).EnsureSuccess();
        Assert.Equal(ErrorStatus.NotFound, (await documents.GetAsync(new GetDocumentByUrlRequest(link.Uri))).ErrorResult.Status);
    }

    /// <summary>
    /// Written pages are a=3, b=12, c=20 with c of kind memo; the test expects the "reports" view
    /// to return only b then a in descending pages order, and to count only a for pages &lt; 10.
    /// </summary>
    [Fact]
    public async Task View_searches_and_counts_its_own_documents()
    {
        var folder = NewFolder();
        foreach (var (name, kind, pages) in new[] { ("a", "report", 3), ("b", "report", 12), ("c", "memo", 20) })
            (await documents.WriteAsync(new WriteDocumentRequest(In(folder, name), new Dictionary<string, DriveDocumentValue> { ["kind"] = kind, ["pages"] = pages }))).EnsureSuccess();

        var found = await drive.Client.Views.SearchDocumentsAsync(new SearchOnViewRequest("reports", new OnViewSearch { SortOn = "pages", SortOrder = SortOrder.Descending }));
        var count = await drive.Client.Views.CountDocumentsAsync(new CountOnViewRequest("reports", new OnViewCount { Filter = DriveFilter.ByCustomField("pages").Less(10) }));

        Assert.Equal([$"{folder}/b", $"{folder}/a"], found.OkResult.Select(d => d.Path.ToString()));
        Assert.Equal(1, count.OkResult.Count);
    }

    /// <summary>
    /// A write, a patch and a delete are expected as three entries in that order; asking with
    /// Offset 1 and Limit 1 yields the single Change entry, whose Offset is 1.
    /// </summary>
    [Fact]
    public async Task Newsfeed_tells_writes_changes_and_deletes_of_the_documents_it_watches()
    {
        var path = In(NewFolder(), "watched");
        (await documents.WriteAsync(new WriteDocumentRequest(path, new Dictionary<string, DriveDocumentValue> { ["n"] = 1 }))).EnsureSuccess();
        (await documents.PatchAsync(new PatchDocumentRequest(path, new FieldsPatch(new Dictionary<string, DriveDocumentValue> { ["n"] = 2 })))).EnsureSuccess();
        (await documents.DeleteAsync(new DeleteDocumentRequest(path))).EnsureSuccess();

        var news = (await drive.Client.Newsfeeds.GetNewsAsync(new GetNewsRequest("watched"))).OkResult;
        var page = (await drive.Client.Newsfeeds.GetNewsAsync(new GetNewsRequest("watched") { Offset = 1, Limit = 1 })).OkResult;

        Assert.Equal([DriveDocumentOperationType.Write, DriveDocumentOperationType.Change, DriveDocumentOperationType.Delete], news.Select(n => n.Operation.Type!.Value));
        Assert.Equal(1, news[0].Operation.Write.Document.Fields["n"].Value);
        Assert.Equal(2, news[1].Operation.Change.Patch.UpdatedFields!["n"].Value);
        Assert.Equal(path.ToString(), news[2].Operation.Delete.DocumentPath);
        Assert.Equal(1, Assert.Single(page).Offset);
    }

    /// <summary>
    /// Runs once with parallelism 1 and once with 3, each with a buffer pool built from the same
    /// parallelism.
    /// </summary>
    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    public async Task Stream_is_uploaded_in_parts_and_read_back(int parallelism)
    {
        var path = In(NewFolder(), "audio");
        // 2500 bytes cycling through the values 0 to 250, so a byte landing at a wrong offset
        // changes the comparison at the end.
        var content = Enumerable.Range(0, 2500).Select(i => (byte)(i % 251)).ToArray();
        var strategy = PartsUploadStrategy.Parallel(parallelism, 1000, new ClientBufferPool(1000, parallelism));

        var written = await drive.Client.PartialUploads.WriteDocumentStreamAsync(
            new WriteDocumentStreamRequest(path, new StreamContentToUpload(new MemoryStream(content), "audio/ogg")), strategy, TimeSpan.FromSeconds(10));

        // The written document reports a content length equal to the 2500 bytes sent, and the
        // streamed read must match them byte for byte.
        Assert.Equal(2500, written.OkResult.Content!.Length);
        var read = await documents.GetContentStreamAsync(new GetDocumentContentStreamRequest(path));
        var copy = new MemoryStream();
        await read.OkResult.CopyToAsync(copy);
        Assert.Equal(content, copy.ToArray());
    }

    /// <summary>
    /// The overload without a strategy is used; an empty stream is refused with EmptyContent
    /// instead of writing a document.
    /// </summary>
    [Fact]
    public async Task Empty_stream_is_not_uploaded()
    {
        var result = await drive.Client.PartialUploads.WriteDocumentStreamAsync(
            new WriteDocumentStreamRequest(In(NewFolder(), "empty"), new StreamContentToUpload(new MemoryStream())), TimeSpan.FromSeconds(10));

        Assert.Equal(ErrorStatus.EmptyContent, result.ErrorResult.Status);
    }
}
