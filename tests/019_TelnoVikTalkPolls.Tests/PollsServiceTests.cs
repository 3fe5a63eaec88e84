/*
 * Runs IPollsService against a real MongoDB database and a recording message sender to check the
 * poll lifecycle, vote rules and published events. Build wires the MongoDB and poll modules,
 * starts the single hosted BackgroundService and waits for it to finish before handing out the
 * service. The static Sender and Polls are shared by all tests, which keep apart because every
 * poll gets a new room name and Sender.For filters by room. The failure test builds a second
 * service whose vote repository always fails.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Messaging;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MongoDB.Bson;
using MongoDB.Driver;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Polls.Events;
using TelnoVik.Talk.Polls.Models;

namespace TelnoVik.Talk.Polls.Tests;

/// <summary>
/// Needs MongoDB (or the stand-in) on 127.0.0.1:27017, or MONGO_URL.
/// </summary>
public class PollsServiceTests
{
    /// <summary>
    /// Declared above Polls because static initializers run in textual order and Build registers
    /// Sender.
    /// </summary>
    private static readonly RecordingSender Sender = new();
    private static readonly IPollsService Polls = Build();

    private static readonly UserInfo Author = UserInfo.Create("author", "Иванов", "Иван", "author-key", "ivanov");
    private static readonly UserInfo Voter = UserInfo.Create("voter", "Петров", "Пётр", "voter-key", "petrov");

    private static IPollsService Build(Action<IServiceCollection>? configure = null)
    {
        // Every Build call gets its own database, so the service built for the failure test does
        // not share data with Polls.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_polls_tests_" + Guid.NewGuid().ToString("N")[..8],
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        var services = new ServiceCollection().AddLogging().AddSingleton<IMessageSender>(Sender);
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration);
        // Overrides from configure are added after the MongoDB registrations and before
        // PollModule's.
        configure?.Invoke(services);
        new PollModule().ConfigureDependencies(services);
        var provider = services.BuildServiceProvider();
        // Single also asserts that exactly one BackgroundService is registered as a hosted
        // service.
        var indexes = provider.GetServices<IHostedService>().OfType<BackgroundService>().Single();
        // StartAsync launches the service, and waiting on ExecuteTask blocks until its work is
        // done, so every test starts after it. The wait is synchronous because Build runs from a
        // static initializer.
        indexes.StartAsync(CancellationToken.None).GetAwaiter().GetResult();
        indexes.ExecuteTask!.GetAwaiter().GetResult();
        return provider.GetRequiredService<IPollsService>();
    }

    /// <summary>
    /// Each poll gets a new ObjectId and a new room name; quiz marks only the "yes" option.
    /// </summary>
    private static Poll NewPoll(bool revoteDisabled = false, bool quiz = false) =>
        Poll.Create(ObjectId.GenerateNewId().ToString(), "domain", Guid.NewGuid().ToString("N"), "Обед?", false, false, revoteDisabled, Author,
                    [PollOption.Create("yes", "Да", 0, quiz), PollOption.Create("no", "Нет", 1, false)]);

    [Fact]
    public async Task Poll_is_created_voted_retracted_and_completed_with_its_events()
    {
        var poll = NewPoll();

        await Polls.CreatePoll(poll, showInOverlay: true);
        await Polls.AddVote(Vote.Create(poll.Id, "domain", ["yes"], Voter));
        await Polls.AddVote(Vote.Create(poll.Id, "domain", ["no"], Author));
        var votes = await Polls.GetVotes("domain", poll.Id);
        await Polls.RetractVote("domain", poll.Id, Voter);
        var afterRetract = await Polls.GetVotes("domain", poll.Id);
        await Polls.Complete("domain", poll.Id);

        Assert.Equal(2, votes.Length);
        Assert.Equal("author", Assert.Single(afterRetract).VotedUserId);
        Assert.True((await Polls.GetById("domain", poll.Id)).IsCompleted);
        // Five events in order: creation, the two votes, the retraction, and completion, all for
        // this poll's room.
        Assert.Equal([typeof(PollCreatedEvent), typeof(PollVotesChangedEvent), typeof(PollVotesChangedEvent), typeof(PollVotesChangedEvent), typeof(PollCompletedEvent)],
                     Sender.For(poll.RoomName).Select(e => e.GetType()));
        // Once the poll is completed, a new vote is refused.
        await Assert.ThrowsAsync<BadRequestException>(() => Polls.AddVote(Vote.Create(poll.Id, "domain", ["yes"], Voter)));
    }

    [Fact]
    public async Task Second_vote_of_the_same_user_is_not_stored()
    {
        var poll = NewPoll();
        await Polls.CreatePoll(poll, showInOverlay: false);
        await Polls.AddVote(Vote.Create(poll.Id, "domain", ["yes"], Voter));
        // The second vote from the same voter completes without an error, but nothing is stored or
        // announced for it.
        await Polls.AddVote(Vote.Create(poll.Id, "domain", ["no"], Voter));

        await Polls.RetractVote("domain", poll.Id, Voter);

        Assert.Empty(await Polls.GetVotes("domain", poll.Id));
        // Three events: creation, the first vote and the retraction.
        Assert.Equal(3, Sender.For(poll.RoomName).Length);
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public async Task Vote_is_kept_where_revote_is_disabled_or_poll_is_a_quiz(bool revoteDisabled, bool quiz)
    {
        var poll = NewPoll(revoteDisabled, quiz);
        await Polls.CreatePoll(poll, showInOverlay: false);
        await Polls.AddVote(Vote.Create(poll.Id, "domain", ["yes"], Voter));

        // Retraction is refused when re-voting is disabled or the poll has a quiz option, and the
        // exact message text is part of the contract.
        var error = await Assert.ThrowsAsync<BadRequestException>(() => Polls.RetractVote("domain", poll.Id, Voter));

        Assert.Equal("В текущем опросе нельзя отменить голос", error.Message);
        Assert.Single(await Polls.GetVotes("domain", poll.Id));
    }

    /// <summary>
    /// xUnit passes each InlineData row as the params array: two options at once, or one id that no
    /// option has.
    /// </summary>
    [Theory]
    [InlineData("yes", "no")]
    [InlineData("maybe")]
    public async Task Vote_for_several_options_of_a_single_choice_poll_or_an_unknown_option_is_refused(params string[] optionIds)
    {
        var poll = NewPoll();
        await Polls.CreatePoll(poll, showInOverlay: false);

        await Assert.ThrowsAsync<BadRequestException>(() => Polls.AddVote(Vote.Create(poll.Id, "domain", optionIds, Voter)));

        // A refused vote leaves nothing stored.
        Assert.Empty(await Polls.GetVotes("domain", poll.Id));
    }

    [Fact]
    public async Task Vote_that_fails_to_be_stored_is_reported_and_not_announced()
    {
        // New service and database, but the same static Sender; the poll's new room name keeps its
        // events separate.
        var polls = Build(services => services.AddSingleton<IRepository<Vote>>(new UnreachableVotes()));
        var poll = NewPoll();
        await polls.CreatePoll(poll, showInOverlay: false);

        // The repository's TimeoutException reaches the caller unchanged.
        await Assert.ThrowsAsync<TimeoutException>(() => polls.AddVote(Vote.Create(poll.Id, "domain", ["yes"], Voter)));

        // Only the creation event is recorded, so a vote is announced only after it has been
        // stored.
        Assert.IsType<PollCreatedEvent>(Assert.Single(Sender.For(poll.RoomName)));
    }

    /// <summary>
    /// Vote repository whose GetAll is empty, so lookups for earlier votes find nothing, and whose
    /// AddAsync returns a faulted task. The other members throw NotSupportedException, which the
    /// failure test does not reach.
    /// </summary>
    private class UnreachableVotes : IRepository<Vote>
    {
        public IQueryable<Vote> GetAll() => Array.Empty<Vote>().AsQueryable();
        public Task AddAsync(Vote item, CancellationToken cancellationToken = default) => Task.FromException(new TimeoutException());
        public Task AddAllAsync(IEnumerable<Vote> entities, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task UpdateAsync(Vote item, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task DeleteAsync(Vote item, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task DeleteAllAsync(IEnumerable<Vote> items, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task DeleteAllAsync(System.Linq.Expressions.Expression<Func<Vote, bool>> filter, CancellationToken cancellationToken = default) => throw new NotSupportedException();
    }

    /// <summary>
    /// Records every published message; the cast throws InvalidCastException for any message that
    /// is not an IPollEvent.
    /// </summary>
    private class RecordingSender : IMessageSender
    {
        private readonly List<IPollEvent> _events = [];

        public Task PublishEventAsync<T>(T message) where T : class
        {
            // The list is shared by all tests through the static Sender, so both adding and
            // reading are locked.
            lock (_events)
                _events.Add((IPollEvent)message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns a copy made under the lock, in publishing order, holding only the given room's
        /// events.
        /// </summary>
        public IPollEvent[] For(string roomName)
        {
            lock (_events)
                return _events.Where(e => e.RoomName == roomName).ToArray();
        }
    }
}
