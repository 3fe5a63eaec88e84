/*
 * Tests the federation status workflow against MongoDB. All tests share one service instance and
 * one RecordingSender as static fields. Each test works under its own random domain id and reads
 * back only the events for that id. Create inserts a federation in status New, and MoveToStatus
 * and TryForceMoveToStatus change its status. Each accepted change is expected to publish a
 * FederationStatusChangedEvent, and the tests compare these in order.
 */
using Backyard.Data.MongoDb;
using Backyard.Messaging;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.Events;
using TelnoVik.Talk.Federations.StatusConverters.Params;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Federations.Tests;

/// <summary>
/// Needs MongoDB (or the stand-in) on 127.0.0.1:27017, or MONGO_URL.
/// </summary>
public class FederationsServiceTests
{
    /// <summary>
    /// Declared before Federations because static initializers run in textual order and Build
    /// registers this instance; in the opposite order Build would register null.
    /// </summary>
    private static readonly RecordingSender Sender = new();
    private static readonly IFederationsService Federations = Build();

    private static IFederationsService Build()
    {
        // A random 8-hex-digit suffix keeps each run of the class on its own database.
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "talk_federations_tests_" + Guid.NewGuid().ToString("N")[..8],
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        // The recording sender takes the place of the message sender, so published events stay in
        // memory for the assertions.
        var services = new ServiceCollection().AddLogging().AddSingleton<IMessageSender>(Sender);
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration);
        new FederationsModule().ConfigureDependencies(services);
        return services.BuildServiceProvider().GetRequiredService<IFederationsService>();
    }

    /// <summary>
    /// Starts every federation at New, marked as changed by the current domain.
    /// </summary>
    private static async Task<Federation> Create(string domainId) =>
        await Federations.Create(new Federation(domainId) { Status = FederationStatus.New, StatusInfo = new FederationStatusInfo { ChangedByCurrentDomain = true } });

    [Fact]
    public async Task Federation_moves_from_new_through_active_to_terminated_and_is_removed()
    {
        var domainId = Guid.NewGuid().ToString("N");
        var federation = await Create(domainId);

        federation = await Federations.MoveToStatus(federation, new AwaitingConfirmationFederationStatusUpdate(changedByCurrentDomain: true));
        federation = await Federations.MoveToStatus(federation, new ActiveFederationStatusUpdate(needsCalendarSync: true));
        // Loads the federation again by domain and key. The assertions then check the Active
        // status, the calendar sync flag requested by the update and a set start date.
        var active = await Federations.EnsureByKey(domainId, federation.Key);
        Assert.Equal(FederationStatus.Active, active.Status);
        Assert.True(active.FederationDomainNeedsCalendarSync);
        Assert.NotNull(active.StartedDate);

        await Federations.MoveToStatus(active, new TerminatedFederationStatusUpdate());
        // Removal is accepted once the federation is Terminated; the next test shows it is refused
        // while the federation is live.
        await Federations.Remove(domainId, federation.Key, "admin");

        // Get hides a removed federation unless includeRemoved is set, and the hidden record keeps
        // its Terminated status.
        Assert.Null(await Federations.Get(domainId, federation.Key));
        Assert.Equal(FederationStatus.Terminated, (await Federations.Get(domainId, federation.Key, includeRemoved: true))!.Status);
        // Expects four events: the first from Create itself, then one for each accepted move.
        Assert.Equal([FederationStatus.New, FederationStatus.AwaitingConfirmation, FederationStatus.Active, FederationStatus.Terminated],
                     Sender.For(domainId).Select(e => e.ChangedStatus.Status));
    }

    [Fact]
    public async Task Transition_outside_the_table_and_removal_of_a_live_federation_are_refused()
    {
        var domainId = Guid.NewGuid().ToString("N");
        var federation = await Create(domainId);
        federation = await Federations.MoveToStatus(federation, new AwaitingConfirmationFederationStatusUpdate());

        // AwaitingConfirmation to Terminated is not an allowed move and throws
        // BadRequestException.
        await Assert.ThrowsAsync<BadRequestException>(() => Federations.MoveToStatus(federation, new TerminatedFederationStatusUpdate()));
        var removal = await Assert.ThrowsAsync<BadRequestException>(() => Federations.Remove(domainId, federation.Key, "admin"));

        // The refusal carries the UI error code InvalidStatusError and leaves the federation in
        // place.
        Assert.Equal("InvalidStatusError", removal.UiErrorCode?.ToString());
        Assert.NotNull(await Federations.Get(domainId, federation.Key));
    }

    [Fact]
    public async Task Forced_move_applies_only_from_the_expected_status()
    {
        var domainId = Guid.NewGuid().ToString("N");
        var federation = await Create(domainId);
        var info = new FederationStatusInfo { StatusChangeReason = FederationStatusChangeReason.SubscriptionExpired };

        // The federation is still New, so a forced move expecting Active returns false. The one
        // expecting New succeeds and is published with IsForce set.
        var fromActive = await Federations.TryForceMoveToStatus(domainId, federation.Key, new FederationForceStatusUpdate { FromStatus = FederationStatus.Active, ToStatus = FederationStatus.Suspended, StatusInfo = info });
        var fromNew = await Federations.TryForceMoveToStatus(domainId, federation.Key, new FederationForceStatusUpdate { FromStatus = FederationStatus.New, ToStatus = FederationStatus.Suspended, StatusInfo = info });

        Assert.False(fromActive);
        Assert.True(fromNew);
        Assert.Equal(FederationStatus.Suspended, (await Federations.Get(domainId, federation.Key))!.Status);
        Assert.True(Sender.For(domainId).Last().IsForce);
    }

    /// <summary>
    /// Collects published events under a lock. Every message is cast to
    /// FederationStatusChangedEvent, so publishing any other type throws InvalidCastException.
    /// </summary>
    private class RecordingSender : IMessageSender
    {
        private readonly List<FederationStatusChangedEvent> _events = [];

        public Task PublishEventAsync<T>(T message) where T : class
        {
            lock (_events)
                _events.Add((FederationStatusChangedEvent)(object)message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns a copy in publish order, filtered by domain id, so one test's events never mix
        /// with another's.
        /// </summary>
        public FederationStatusChangedEvent[] For(string domainId)
        {
            lock (_events)
                return _events.Where(e => e.DomainId == domainId).ToArray();
        }
    }
}
