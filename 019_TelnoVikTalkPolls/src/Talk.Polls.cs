/*
 * Registers poll and vote storage and a polls service, and implements the poll lifecycle and
 * voting on top of MongoDB-backed repositories. Each mutating method loads the poll through
 * GetById, which filters by domain and hides removed polls. It then writes through the poll or
 * vote repository, and only after that publishes a matching event, so a write that throws
 * publishes nothing. Votes live in their own collection and are matched by poll and domain. Update
 * refuses polls that already have votes, and AddVote treats a duplicate-key error as a vote
 * already recorded. Listing methods add IQueryable filters step by step and run them once with
 * ToArrayAsync.
 */
using System.Linq.Expressions;

using Microsoft.Extensions.DependencyInjection;

using MongoDB.Bson;
using MongoDB.Driver;

using Backyard.Data;
using Backyard.Data.Extensions;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;
using Backyard.Messaging;
using Backyard.Modules;

using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Polls.Configuration;
using TelnoVik.Talk.Polls.Events;
using TelnoVik.Talk.Polls.Models;
using TelnoVik.Talk.Chat;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Polls;

[DependsOn(typeof(MongoDbModule), typeof(ChatModule))]
public class PollModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // Poll and Vote are registered with their maps in the shared MongoDB context. The service
        // and the extended poll repository are singletons, and PollsService keeps no state beyond
        // its injected dependencies.
        dependencies.ConfigureMongoDbContext(builder =>
                                             {
                                                 builder.TryAddEntity<Poll, PollMap>(dependencies);
                                                 builder.TryAddEntity<Vote, VoteMap>(dependencies);
                                             })
                    .AddSingleton<IPollsService, PollsService>()
                    .AddSingleton<IExtendedRepository<Poll>, ExtendedRepository<Poll>>();
    }
}

internal class PollsService(
    IMessageSender messageSender,
    IExtendedRepository<Poll> polls,
    IRepository<Vote> votes)
    : IPollsService
{
    /// <summary>
    /// Used by GetPolls(GetPollsParams) when PageSize is zero or negative; for example, PageSize 0
    /// becomes Take(30).
    /// </summary>
    public const int DefaultPageSize = 30;

    /// <summary>
    /// Returns null for a poll that is missing, belongs to another domain or is removed. Create,
    /// Remove, Update, Complete, AddVote and RetractVote all look polls up here, so a removed poll
    /// behaves as absent for them. A blank pollId throws before any query runs.
    /// </summary>
    public Task<Poll?> GetById(string domainId, string pollId)
    {
        if (string.IsNullOrWhiteSpace(pollId))
            throw new ArgumentException(nameof(pollId));

        return polls.GetAll()
                    .FirstOrDefaultAsync(poll => poll.Id == pollId && poll.DomainId == domainId && !poll.IsRemoved);
    }

    public async Task CreatePoll(Poll poll, bool showInOverlay)
    {
        // Because GetById skips removed polls, an Id held only by a removed poll passes this
        // check, and AddAsync decides what happens next.
        var existingPoll = await GetById(poll.DomainId, poll.Id);
        if (existingPoll != null)
            throw new InvalidOperationException("Опрос уже был создан ранее");

        await polls.AddAsync(poll);
        // showInOverlay is not set on the poll here; it reaches consumers only through this event.
        await messageSender.PublishEventAsync(new PollCreatedEvent
        {
            PollId = poll.Id,
            DomainId = poll.DomainId,
            RoomName = poll.RoomName,
            ShowInOverlay = showInOverlay,
            IsPublished = poll.IsPublished
        });
    }

    public async Task Remove(string domainId, string pollId, UserInfo removedBy)
    {
        // A missing or already removed poll returns without an update or event, so a repeated call
        // publishes nothing.
        var poll = await GetById(domainId, pollId);
        if (poll == null)
            return;

        // This is a soft delete: the document is updated rather than deleted, and GetById hides it
        // from then on.
        poll.MarkAsRemoved(removedBy);
        await polls.UpdateAsync(poll);
        await messageSender.PublishEventAsync(new PollRemovedEvent
        {
            PollId = poll.Id,
            DomainId = poll.DomainId,
            RoomName = poll.RoomName
        });
    }

    public async Task Update(Poll pollToUpdate)
    {
        var poll = await GetById(pollToUpdate.DomainId, pollToUpdate.Id);
        if (poll == null)
            throw new NotFoundException("Опрос не найден");

        // Any stored vote for this poll blocks edits, so options cannot change under existing
        // votes. The check runs before UpdateWith, so the stored poll is left untouched on
        // rejection.
        if (await votes.GetAll().AnyAsync(x => x.PollId == poll.Id && x.DomainId == poll.DomainId))
            throw new InvalidOperationException("Опрос нельзя изменить");

        // The loaded instance, not pollToUpdate, is what gets saved.
        poll.UpdateWith(pollToUpdate);

        await polls.UpdateAsync(poll);
        await messageSender.PublishEventAsync(new PollUpdatedEvent
        {
            Timestamp = DateTime.UtcNow,
            PollId = poll.Id,
            DomainId = poll.DomainId,
            RoomName = poll.RoomName
        });
    }

    /// <summary>
    /// AddVote and RetractVote both reject a poll whose IsCompleted is set.
    /// </summary>
    public async Task Complete(string domainId, string pollId)
    {
        var poll= await GetById(domainId, pollId);

        poll!.MarkAsCompleted();

        await polls.UpdateAsync(poll);
        await messageSender.PublishEventAsync(new PollCompletedEvent
        {
            PollId = poll.Id,
            DomainId = poll.DomainId,
            RoomName = poll.RoomName
        });
    }
    
    /// <summary>
    /// The poll arrives already loaded, so lookup and domain filtering are up to the caller; a null
    /// poll maps to NotFoundException.
    /// </summary>
    public async Task Publish(string domainId, Poll? poll)
    {
        if (poll == null)
            throw new NotFoundException("Опрос не найден");
        
        if (poll.IsPublished)
            throw new BadRequestException("Опрос уже опубликован");

        poll.MarkAsPublished();

        await polls.UpdateAsync(poll);
        await messageSender.PublishEventAsync(new PollPublishedEvent
        {
            PollId = poll.Id,
            DomainId = poll.DomainId,
            RoomName = poll.RoomName
        });
    }

    public async Task<Poll[]> GetPolls(string domainId, string[] pollIds)
    {
        // Unknown, removed and other-domain ids are dropped, so the result can be shorter than
        // pollIds, and its order comes from the query rather than from pollIds.
        return await polls.GetAll().Where(x => !x.IsRemoved && pollIds.Contains(x.Id) && x.DomainId == domainId)
                          .ToArrayAsync();
    }

    public async Task<Poll[]> GetUserPolls(string domainId, string userId, string query, string roomName, int? skip,
                                           int? take, bool onlyUnpublished)
    {
        var list = polls.GetAll()
                        .Where(poll => poll.DomainId == domainId && poll.CreatedBy.UserId == userId &&
                                       !poll.IsRemoved);

        if (!string.IsNullOrWhiteSpace(query))
        {
            // Both sides are lowercased, which makes this a case-insensitive substring match. For
            // example, "  Lunch" becomes "lunch" and matches "Team lunch vote".
            var lowerQuery = query.ToLower().Trim();
            list = list.Where(poll => poll.Title.ToLower().Contains(lowerQuery));
        }

        if (!string.IsNullOrWhiteSpace(roomName))
            list = list.Where(poll => poll.RoomName == roomName);

        if (onlyUnpublished)
            list = list.Where(poll => poll.IsDraft);

        // Ordering comes before Skip and Take so paging runs newest first; skip 30 with take 30
        // gives the second page of 30.
        list = list.OrderByDescending(x => x.Created);

        if (skip.HasValue)
            list = list.Skip(skip.Value);

        if (take.HasValue)
            list = list.Take(take.Value);

        return await list.ToArrayAsync();
    }

    public async Task<Vote[]> GetVotes(string domainId, params string[] pollIds)
    {
        // All votes for the given polls are fetched first. Votes that PollVoteComparer treats as
        // equal are then removed in memory.
        return (await votes.GetAll().Where(x => pollIds.Contains(x.PollId) && x.DomainId == domainId).ToArrayAsync())
               .Distinct(new PollVoteComparer()).ToArray();
    }

    public async Task AddVote(Vote vote)
    {
        var poll = await GetById(vote.DomainId, vote.PollId);
        // The expression is true when poll is null (null != false) or completed, so only an
        // existing open poll passes.
        if (poll?.IsCompleted != false)
            throw new BadRequestException("Опрос не найден или завершен");

        var pollOptionIds = poll.Options.Select(x => x.Id).ToHashSet();

        // More than one option requires a multi-selection poll. An empty OptionIds passes both
        // this check and the next one.
        if (vote.OptionIds.Length > 1 && !poll.IsMultiSelection)
            throw new BadRequestException("Нельзя выбрать несколько вариантов ответов");

        // Each chosen id must belong to this poll; the hash set built above keeps each lookup
        // constant time.
        if (vote.OptionIds.Any(x => !pollOptionIds.Contains(x)))
            throw new BadRequestException("Некорректный вариант ответа");

        try
        {
            await votes.AddAsync(vote);
        }
        catch (MongoWriteException e) when (e.WriteError?.Category == ServerErrorCategory.DuplicateKey)
        {
            // There is no un upsert method in the repository,
            // so the right index that covers upserting is created.
            // So we know that we can get the unique id error if already exist
            return;
        }

        // Reached only when a new vote was stored, because a duplicate returns before this point.
        await messageSender.PublishEventAsync(new PollVotesChangedEvent
        {
            PollId = poll.Id,
            DomainId = poll.DomainId,
            RoomName = poll.RoomName
        });
    }

    public async Task RetractVote(string domainId, string pollId, UserInfo user)
    {
        var poll = await GetById(domainId, pollId);

        if (poll == null)
            throw new BadRequestException("Опрос не найден");

        if (poll.IsCompleted)
            throw new BadRequestException("Опрос завершен");

        // Quiz polls and polls with revoting disabled keep their votes permanently.
        if (poll.IsRevoteDisabled || poll.IsQuiz())
            throw new BadRequestException("В текущем опросе нельзя отменить голос");

        var vote = await FindUserVote(poll, user);

        if (vote == null)
            return;

        // When the user has no vote, the method has already returned, so no event is sent.
        await votes.DeleteAsync(vote);
        await messageSender.PublishEventAsync(new PollVotesChangedEvent
        {
            PollId = poll.Id,
            DomainId = poll.DomainId,
            RoomName = poll.RoomName
        });
    }

    public async Task RemoveAll(string domainId, string roomName, UserInfo removedBy)
    {
        if (string.IsNullOrEmpty(roomName))
        {
            throw new ArgumentException();
        }

        // One update marks every matching poll in a single call instead of loading each poll. A
        // single PollsRemovedEvent for the room replaces per-poll events.
        var update = Builders<Poll>.Update
                                   .Set(x => x.IsRemoved, true)
                                   .Set(x => x.Removed, DateTime.UtcNow)
                                   .Set(x => x.RemovedBy, removedBy);

        // The !IsRemoved filter keeps the original removal time and author on polls that were
        // removed earlier.
        await polls.TryUpdateMany(x => x.DomainId == domainId && x.RoomName == roomName && !x.IsRemoved, update);
        await messageSender.PublishEventAsync(new PollsRemovedEvent
        {
            RoomName = roomName,
            DomainId = domainId
        });
    }

    public async Task<Poll[]> GetPolls(GetPollsParams parameters, UserInfo user)
    {
        if (string.IsNullOrWhiteSpace(parameters.RoomName))
            throw new ArgumentException("RoomName");

        var query = GetPollsQuery(parameters.DomainId, parameters.RoomName, user, parameters.FromPublishDate,
                                  parameters.ToPublishDate, parameters.FromCreatedDate, parameters.ToCreatedDate,
                                  parameters.IncludeUnpublished);

        // Without OrderField no ordering is applied, so the database decides the order; an
        // undefined enum value throws.
        if (parameters.OrderField != null)
        {
            query = parameters.OrderField switch
            {
                PollOrderField.PublishDate =>
                    parameters.AscendingOrder ? query.OrderBy(p => p.PublishDate) : query.OrderByDescending(p => p.PublishDate),
                PollOrderField.CreatedDate =>
                    parameters.AscendingOrder ? query.OrderBy(p => p.Created) : query.OrderByDescending(p => p.Created),
                _ => throw new ArgumentOutOfRangeException("OrderField")
            };
        }

        // There is no skip, so only the first page is ever returned, capped at PageSize or 30.
        query = query.Take(parameters.PageSize > 0 ? parameters.PageSize : DefaultPageSize);

        return await query.ToArrayAsync();
    }

    private IQueryable<Poll> GetPollsQuery(string domainId, string roomName, UserInfo? user,
                                           DateTime? fromPublishDate, DateTime? toPublishDate,
                                           DateTime? fromCreatedDate, DateTime? toCreatedDate,
                                           bool includeUnpublished = false)
    {
        var query =
            polls.GetAll().Where(x => x.DomainId == domainId && x.RoomName == roomName && !x.IsRemoved);

        if (user is not null)
        {
            // With a user given, non-drafts are visible to everyone and drafts only to the user
            // whose UserInfo equals CreatedBy.
            query = query.Where(poll => !poll.IsDraft || (poll.IsDraft && poll.CreatedBy.Equals(user)));
        }

        // When unpublished polls are excluded, every draft is filtered out, including the caller's
        // own.
        if (!includeUnpublished)
            query = query.Where(v => !v.IsDraft);

        // Publish bounds are exclusive. With includeUnpublished, drafts pass both publish bounds
        // whatever their PublishDate, so fromPublishDate 10:00 still keeps a draft.
        if (fromPublishDate.HasValue)
            query = query.Where(v => v.PublishDate > fromPublishDate.Value || (includeUnpublished && v.IsDraft));

        if (toPublishDate.HasValue)
            query = query.Where(v => v.PublishDate < toPublishDate || (includeUnpublished && v.IsDraft));

        // Created bounds are exclusive and apply to drafts as well.
        if (fromCreatedDate.HasValue)
            query = query.Where(v => v.Created > fromCreatedDate.Value);

        if (toCreatedDate.HasValue)
            query = query.Where(v => v.Created < toCreatedDate.Value);

        return query;
    }

    private async Task<Vote?> FindUserVote(Poll poll, UserInfo user)
    {
        // Anonymous users are matched by AnonymousId and others by UserId, both against
        // VotedUserId.
        var userId = user.IsAnonymous ? user.AnonymousId : user.UserId;
        return await votes.GetAll()
                          .FirstOrDefaultAsync(x => x.DomainId == poll.DomainId &&
                                                    x.PollId == poll.Id &&
                                                    x.VotedUserId == userId);
    }
}
