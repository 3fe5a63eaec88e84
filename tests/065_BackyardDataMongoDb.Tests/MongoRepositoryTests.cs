/*
 * Runs the Backyard MongoDB repository against a live server. The service provider is built once
 * into a static field, with a database name that gets a random suffix. NotesModule registers three
 * mapped entities: NoteMap declares two indexes, and the counter maps each declare a row version
 * property, one nullable and one not. The tests cover the async add, query, update and delete
 * extensions, the rejection of stale copies under optimistic concurrency, and the hosted index
 * initializer, which creates the declared indexes and, with RemoveExtraIndices on, drops any
 * others.
 */
using Backyard.Data.Extensions;
using Backyard.Data.MongoDb.Utilities.OptimisticConcurrency;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MongoDB.Bson;
using MongoDB.Driver;

namespace Backyard.Data.MongoDb.Tests;

public class Note : IHasPrimaryKey<string>
{
    public string Id { get; set; } = IdGenerator.Generate(12);
    public string DomainId { get; set; } = "";
    public string Text { get; set; } = "";
}

public class NoteMap : MongoClassMap<Note>
{
    public NoteMap()
    {
        ToCollection("notes");
        // This index has no name, so the index test expects the name the server derives from its
        // keys and directions.
        IndexModels.Add(new CreateIndexModel<Note>(Builders<Note>.IndexKeys.Ascending(x => x.DomainId).Descending(x => x.Text), new CreateIndexOptions()));
        // Named explicitly, so the index test expects text_idx rather than a derived name.
        IndexModels.Add(new CreateIndexModel<Note>(Builders<Note>.IndexKeys.Ascending(x => x.Text), new CreateIndexOptions { Name = "text_idx" }));
    }
}

public class Counter : IHasPrimaryKey<string>
{
    public string Id { get; set; } = IdGenerator.Generate(12);
    public int Value { get; set; }
    public long? Version { get; set; }
}

public class CounterMap : MongoClassMap<Counter>
{
    public CounterMap()
    {
        ToCollection("counters");
        // The counter tests expect updates of this type to check and advance this property. Here
        // the property is a nullable long, which starts as null.
        GetRowVersionProperty = x => x.Version;
    }
}

public class LongCounter : IHasPrimaryKey<string>
{
    public string Id { get; set; } = IdGenerator.Generate(12);
    public int Value { get; set; }
    public long Version { get; set; }
}

public class LongCounterMap : MongoClassMap<LongCounter>
{
    public LongCounterMap()
    {
        ToCollection("long_counters");
        GetRowVersionProperty = x => x.Version;
    }
}

[DependsOn(typeof(MongoDbModule))]
public class NotesModule : IModule
{
    /// <summary>
    /// Build must assign this before Configure runs, because ConfigureDependencies reads it when it
    /// registers the context.
    /// </summary>
    public static string ConnectionString = "";

    public void ConfigureDependencies(IServiceCollection dependencies) =>
        dependencies
            .ConfigureMongoDb(c => c.RemoveExtraIndices = true)
            .AddMongoDbContext(ConnectionString, b => b.AddEntity<Note, NoteMap>().AddEntity<Counter, CounterMap>().AddEntity<LongCounter, LongCounterMap>());
}

public class MongoRepositoryTests
{
    /// <summary>
    /// Static, so every test shares one provider and one database and sees the other tests'
    /// documents. That is why the note test scopes all its queries by a random DomainId.
    /// </summary>
    private static readonly IServiceProvider Services = Build();

    private static IServiceProvider Build()
    {
        // MONGO_URL overrides the default local server, and the random database name keeps
        // separate runs from touching each other's data.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "backyard_tests_" + IdGenerator.Generate(8)
        };
        NotesModule.ConnectionString = url.ToString();
        var services = new ServiceCollection().AddLogging();
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<NotesModule>();
        return services.BuildServiceProvider();
    }

    [Fact]
    public async Task Repository_AddsQueriesUpdatesAndDeletes_ThroughAsyncExtensions()
    {
        var notes = Services.GetRequiredService<IRepository<Note>>();
        var domain = IdGenerator.Generate(6);
        await notes.AddAllAsync([new Note { DomainId = domain, Text = "a" }, new Note { DomainId = domain, Text = "b" }]);

        var first = await notes.GetAll().FirstOrDefaultAsync(x => x.DomainId == domain && x.Text == "a");
        first!.Text = "c";
        await notes.UpdateAsync(first);

        // The texts are sorted because the query order is not part of the check. After the update,
        // "a" has become "c".
        Assert.Equal(["b", "c"], (await notes.GetAll().Where(x => x.DomainId == domain).ToListAsync()).Select(x => x.Text).Order());
        Assert.True(await notes.GetAll().AnyAsync(x => x.DomainId == domain && x.Text == "c"));

        await notes.DeleteAllAsync(x => x.DomainId == domain);
        Assert.Equal(0, await notes.GetAll().CountAsync(x => x.DomainId == domain));
    }

    [Fact]
    public async Task VersionedRepository_RejectsStaleUpdate_AndKeepsCallersVersion()
    {
        var counters = Services.GetRequiredService<IRepository<Counter>>();
        var counter = new Counter();
        await counters.AddAsync(counter);
        var stale = await counters.GetAll().FirstOrDefaultAsync(x => x.Id == counter.Id);

        counter.Value = 1;
        await counters.UpdateAsync(counter);
        stale!.Value = 2;

        // The stale copy still carries the version it was read with before the first update, so
        // this second update must be refused.
        await Assert.ThrowsAsync<MongoDbUpdateConcurrencyException>(() => counters.UpdateAsync(stale));
        // After one successful update the caller's object holds version 1. The rejected update
        // leaves the stale copy at the version it was read with; null and 0 both compare as 0
        // here.
        Assert.Equal((1L, 0L), (counter.Version, stale.Version ?? 0));
        // The stored value is still 1, so the rejected write changed nothing.
        Assert.Equal(1, (await counters.GetAll().FirstOrDefaultAsync(x => x.Id == counter.Id))!.Value);
    }

    [Fact]
    public async Task VersionedRepository_WithNonNullableVersion_UpdatesRejectsStaleAndDeletes()
    {
        var counters = Services.GetRequiredService<IRepository<LongCounter>>();
        var counter = new LongCounter();
        await counters.AddAsync(counter);
        var stale = await counters.GetAll().FirstOrDefaultAsync(x => x.Id == counter.Id);

        counter.Value = 1;
        await counters.UpdateAsync(counter);
        stale!.Value = 2;

        await Assert.ThrowsAsync<MongoDbUpdateConcurrencyException>(() => counters.UpdateAsync(stale));
        // With a non-nullable version, the default 0 becomes 1 after the first successful update.
        Assert.Equal(1L, counter.Version);
        await counters.DeleteAsync(counter);
        Assert.False(await counters.GetAll().AnyAsync(x => x.Id == counter.Id));
    }

    [Fact]
    public async Task IndexInitialization_CreatesDeclaredIndexes_AndRemovesExtraOnes()
    {
        var collection = Services.GetRequiredService<MongoContext>().GetCollection<Note>();
        // This index is declared by no map and is added before the hosted service runs, so its
        // absence afterwards shows that RemoveExtraIndices took effect.
        await collection.Indexes.CreateOneAsync(new CreateIndexModel<Note>(new BsonDocument("stale", 1), new CreateIndexOptions { Name = "stale_1" }));

        // Single assumes the index initializer is the only BackgroundService registered. Awaiting
        // ExecuteTask waits until its work has finished, not merely started.
        var hosted = Services.GetServices<IHostedService>().OfType<BackgroundService>().Single();
        await hosted.StartAsync(CancellationToken.None);
        await hosted.ExecuteTask!;

        var names = (await (await collection.Indexes.ListAsync()).ToListAsync()).Select(x => x["name"].AsString);
        // _id_ is the index MongoDB creates on every collection, and stale_1 no longer appears.
        Assert.Equal(["_id_", "domainId_1_text_-1", "text_idx"], names.Order());
    }
}
