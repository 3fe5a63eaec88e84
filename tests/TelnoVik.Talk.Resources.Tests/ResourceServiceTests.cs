/*
 * Checks ResourceService access rules and paging against MongoDB through a minimal subclass.
 * TestNote is a Resource stored in its own collection, and TestNotesService gives it a
 * ResourceType. Build wires the Mongo, common and pagination modules with the repository and
 * service into one provider shared by the class. Each test uses a fresh domain id, so its notes
 * are the only ones it sees. The tests expect removed resources to be hidden and access to go only
 * to the creator and listed users. Pages over equal creation dates should return each resource
 * once, and a page token should be refused for a different query.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using Talk.Platform.Common;
using Talk.Platform.Common.Configuration;
using TelnoVik.Talk.Common.Pagination;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Resources.Entities;
using TelnoVik.Talk.Resources.Services;

namespace TelnoVik.Talk.Resources.Tests;

public record TestNote : Resource, IHasPrimaryKey<string>
{
    public string Id { get; init; }
}

public class TestNoteMap : MongoClassMap<TestNote>
{
    public TestNoteMap() => ToCollection("testNotes");
}

public class TestNotesService(IExtendedRepository<TestNote> repository, IPaginationService<TestNote> paginationService)
    : ResourceService<TestNote>(repository, paginationService)
{
    /// <summary>
    /// The only member the subclass adds; the base service does the querying through the injected
    /// repository and pagination service.
    /// </summary>
    public override ResourceType ResourceType => ResourceType.Note;
}

/// <summary>
/// Needs MongoDB (or the stand-in) on 127.0.0.1:27017, or MONGO_URL.
/// </summary>
public class ResourceServiceTests
{
    private static readonly IServiceProvider Services = Build();
    /// <summary>
    /// Fetched for each test instance from the shared provider.
    /// </summary>
    private readonly IExtendedRepository<TestNote> _repository = Services.GetRequiredService<IExtendedRepository<TestNote>>();
    private readonly IResourceService _service = Services.GetRequiredService<IResourceService>();

    private static IServiceProvider Build()
    {
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_resources_tests_" + Guid.NewGuid().ToString("N")[..8],
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        var services = new ServiceCollection().AddLogging();
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration);
        new CommonModule().ConfigureDependencies(services);
        new PaginationModule().ConfigureDependencies(services);
        services.AddSingleton(new SecretConfiguration { SecretKey = Convert.ToBase64String(new byte[16]) });
        services.TryRegisterMongoMap<TestNote, TestNoteMap>();
        services.AddSingleton<IExtendedRepository<TestNote>, ExtendedRepository<TestNote>>();
        services.AddSingleton<IResourceService, TestNotesService>();
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Every note is created by "author" and shared with "reader", so any other user id should get
    /// nothing.
    /// </summary>
    private static TestNote Note(string domainId, string key, DateTime created) => new()
    {
        Id = Guid.NewGuid().ToString("N"), DomainId = domainId, Key = key, Title = "Note",
        CreatedBy = new ResourceUserRef { Id = "author" }, CreatedDate = created, UserIds = ["reader"],
    };

    [Fact]
    public async Task Resource_is_found_by_its_creator_and_users_only()
    {
        var domainId = Guid.NewGuid().ToString("N");
        await _repository.AddAsync(Note(domainId, "note-1", DateTime.UtcNow));
        // Same domain and author, but marked removed, so even its creator must not get it back.
        await _repository.AddAsync(Note(domainId, "note-2", DateTime.UtcNow) with { IsRemoved = true });

        // A page size of 10 covers all the notes, so one call returns everything the user may see.
        var byAuthor = await _service.GetAccessibleForUser(domainId, ["note-1", "note-2"], "author", 10);
        var byReader = await _service.GetAccessibleForUser(domainId, ["note-1"], "reader", 10);
        var byStranger = await _service.GetAccessibleForUser(domainId, ["note-1"], "stranger", 10);

        Assert.Equal("note-1", Assert.Single(byAuthor.Entities).Key);
        Assert.Single(byReader.Entities);
        Assert.Empty(byStranger.Entities);
        Assert.Equal("Note", (await _service.Get(domainId, "note-1")).Title);
    }

    [Fact]
    public async Task Pages_over_equal_dates_give_every_resource_once_and_a_foreign_token_is_refused()
    {
        var domainId = Guid.NewGuid().ToString("N");
        // All three notes share one creation time, so paging cannot tell them apart by date alone.
        var created = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        string[] keys = ["a", "b", "c"];
        foreach (var key in keys)
            await _repository.AddAsync(Note(domainId, key, created));

        var first = await _service.GetAccessibleForUser(domainId, keys, "author", 2);
        // Passing the first page's token continues after its two notes. The one remaining note
        // ends the listing, so no further token comes back.
        var second = await _service.GetAccessibleForUser(domainId, keys, "author", 2, first.NextPageToken);

        Assert.Equal(2, first.Entities.Count);
        Assert.Null(second.NextPageToken);
        // The sorted keys of both pages equal the three keys, so no note is skipped or repeated.
        Assert.Equal(keys, first.Entities.Concat(second.Entities).Select(r => r.Key).Order());
        // The same token with a different key list is rejected with BadRequestException, which
        // shows the token is bound to the query it came from.
        await Assert.ThrowsAsync<BadRequestException>(() => _service.GetAccessibleForUser(domainId, ["a"], "author", 2, first.NextPageToken));
    }
}
