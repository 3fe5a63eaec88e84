/*
 * Runs the MongoDB repository extensions against a real server in a throwaway database.
 * ExtendedRepository is checked for adding once, single and bulk field updates, and soft removal
 * filtered out by ExcludeRemoved. VersionRepository is checked for optimistic concurrency on the
 * Version field. Note and Host are the entities under test, mapped to their own collections and
 * registered with the repositories in one provider built once for the class. The tests share that
 * database, so each keeps its data apart with freshly generated ids.
 */
using System.Linq.Expressions;
using Backyard.Data;
using Backyard.Data.Extensions;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Utilities.OptimisticConcurrency;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.MongoDb.Extensions.Entities;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;

namespace TelnoVik.Talk.MongoDb.Extensions.Tests;

public class Note : IHasPrimaryKey<string>, IRemovableEntity
{
    /// <summary>
    /// Each new Note gets a random 12-character id, so adding the same instance twice targets the
    /// same key.
    /// </summary>
    public string Id { get; set; } = IdGenerator.Generate(12);
    public string DomainId { get; set; } = "";
    public string Text { get; set; } = "";
    /// <summary>
    /// Soft-removal flag read by ExcludeRemoved; setting it hides the note from those queries
    /// without deleting it.
    /// </summary>
    public bool IsRemoved { get; set; }
}

public class NoteMap : MongoClassMap<Note>
{
    public NoteMap() => ToCollection("notes");
}

public class Host : IHasVersion<string>
{
    public string Id { get; set; } = IdGenerator.Generate(12);
    public string Name { get; set; } = "";
    /// <summary>
    /// Checked against the stored copy on update. A successful update raises it, from 0 to 1 in the
    /// version test.
    /// </summary>
    public long Version { get; set; }
}

public class HostMap : MongoClassMap<Host>
{
    public HostMap() => ToCollection("hosts");
}

public class ExtendedRepositoryTests
{
    private static readonly IServiceProvider Services = Build();

    private static IServiceProvider Build()
    {
        // MONGO_URL overrides the local default. The database name gets a random suffix per
        // process, so separate runs do not see each other's data.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_mongo_ext_tests_" + IdGenerator.Generate(8)
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        var services = new ServiceCollection().AddLogging();
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration)
                .TryRegisterMongoMap<Note, NoteMap>()
                .TryRegisterMongoMap<Host, HostMap>()
                .AddSingleton<IExtendedRepository<Note>, ExtendedRepository<Note>>()
                .AddSingleton<IVersionRepository<Host>, VersionRepository<Host>>();
        return services.BuildServiceProvider();
    }

    [Fact]
    public async Task ExtendedRepository_AddsOnce_UpdatesFields_AndHidesRemoved()
    {
        var notes = Services.GetRequiredService<IExtendedRepository<Note>>();
        // A random DomainId lets the later queries count only this test's notes in the shared
        // database.
        var note = new Note { DomainId = IdGenerator.Generate(6), Text = "a" };

        Assert.True(await notes.TryAdd(note));
        // A second TryAdd with the same Id reports false instead of adding a duplicate.
        Assert.False(await notes.TryAdd(note));

        Assert.True(await notes.TryUpdateOne(note.Id, x => x.Text, () => "b"));
        // An id that no document has gives false, so the result tells whether a document matched.
        Assert.False(await notes.TryUpdateOne(IdGenerator.Generate(12), x => x.Text, () => "b"));

        // ReturnDocument.After makes the returned note carry the new Text; with the driver's
        // default, the result would be the document as it was before the update.
        var updated = await notes.FindOneAndUpdate(x => x.Id == note.Id,
                                                   new[] { new KeyValuePair<Expression<Func<Note, object>>, object>(x => x.Text, "c") },
                                                   new FindOneAndUpdateOptions<Note> { ReturnDocument = ReturnDocument.After });
        Assert.Equal("c", updated.Text);

        Assert.Single(await notes.GetAll().Where(x => x.DomainId == note.DomainId).ExcludeRemoved().ToListAsync());
        // Soft-removes every visible note of the domain in one update, after which the following
        // query finds none.
        Assert.True(await notes.TryUpdateMany(Builders<Note>.Filter.Eq(x => x.DomainId, note.DomainId).ExcludeRemoved(),
                                              Builders<Note>.Update.Set(x => x.IsRemoved, true)));
        Assert.Empty(await notes.GetAll().Where(x => x.DomainId == note.DomainId).ExcludeRemoved().ToListAsync());
    }

    [Fact]
    public async Task VersionRepository_RejectsStaleCopy_AndKeepsItsVersion()
    {
        var hosts = Services.GetRequiredService<IVersionRepository<Host>>();
        var host = new Host { Name = "a" };
        // The added host starts at Version 0, and stale is a separate copy read back with that
        // version.
        await hosts.TryAdd(host);
        var stale = (await hosts.GetById(host.Id))!;

        host.Name = "b";
        Assert.True(await hosts.TryUpdate(host));
        Assert.Equal(1, host.Version);

        stale.Name = "c";
        // The stale copy still holds Version 0 while the stored one is at 1, so the update is
        // refused and the copy's in-memory version is left unchanged. UpdateAsync refuses the same
        // copy by throwing instead of returning false.
        Assert.False(await hosts.TryUpdate(stale));
        Assert.Equal(0, stale.Version);
        await Assert.ThrowsAsync<MongoDbUpdateConcurrencyException>(() => hosts.UpdateAsync(stale));
        Assert.Equal("b", (await hosts.GetById(host.Id))!.Name);
    }
}
