/*
 * Stores and queries whiteboard records in MongoDB and applies per-user board limits when boards
 * are created, cloned or deleted. Create and Clone first ask the limit checker for the owner's
 * limit: a blocked limit stops the operation, and a single-board limit makes the blocker block the
 * owner's current active board. Clone copies the source board's element documents under a fresh
 * key, optionally leaving out frames with hidden content and what they contain, and then inserts
 * the new board record. Deletion only marks a board removed, so most reads filter on IsRemoved.
 * Search and count requests for recent boards are first rewritten to the user's recent keys.
 */
using System.Linq.Expressions;

using MongoDB.Bson;
using MongoDB.Driver;

using Backyard.Data.Extensions;

using Talk.Platform.Common;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Common.Linq;
using TelnoVik.Talk.Common.Pagination;
using TelnoVik.Talk.Common.Pagination.HashEvaluator;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.Resources.Services;
using TelnoVik.Talk.Search;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Exceptions;
using TelnoVik.Talk.Whiteboards.Extensions;
using TelnoVik.Talk.Whiteboards.Helpers;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Repositories;
using TelnoVik.Talk.Whiteboards.Services.Limiting;
using TelnoVik.Talk.Whiteboards.Services.Limiting.Limits;

using UserDomain = TelnoVik.Talk.Platform.UserDomains.Domain.UserDomain;

namespace TelnoVik.Talk.Whiteboards.Services;

/// <summary>
/// Whiteboard resource service; the shared paging and access logic comes from the base class, which
/// receives the same board repository.
/// </summary>
public class WhiteboardsService : ResourceService<Whiteboard>, IWhiteboardsService
{
    /// <summary>
    /// The board repository goes both to the base class and to a field here, so both sides work on
    /// the same collection.
    /// </summary>
    public WhiteboardsService(
        IWhiteboardRepository whiteboardRepository,
        IWhiteboardElementsRepository whiteboardElementsWhiteboardRepository,
        IWhiteboardsSearchService whiteboardsSearchService,
        IRecentWhiteboardsService recentWhiteboardsService,
        IPaginationService<Whiteboard> paginationService,
        IWhiteboardBlocker whiteboardBlocker,
        IWhiteboardLimitChecker whiteboardLimitChecker
    )
        : base(whiteboardRepository, paginationService)
    {
        _whiteboardRepository = whiteboardRepository;
        _whiteboardElementsRepository = whiteboardElementsWhiteboardRepository;
        this._whiteboardsSearchService = whiteboardsSearchService;
        _recentWhiteboardsService = recentWhiteboardsService;
        _whiteboardBlocker = whiteboardBlocker;
        _whiteboardLimitChecker = whiteboardLimitChecker;
    }

    /// <summary>
    /// Tells the shared resource code that the resources handled here are whiteboards.
    /// </summary>
    public override ResourceType ResourceType => ResourceType.Whiteboard;

    /// <summary>
    /// Copies only the title and modification fields onto the stored board that matches domain and
    /// key and is not removed; a removed board is not matched, and other fields of the passed
    /// object are ignored.
    /// </summary>
    public async Task Update(Whiteboard whiteboard)
    {
        await _whiteboardRepository.FindOneAndUpdate(
            w => w.DomainId == whiteboard.DomainId && w.Key == whiteboard.Key && !w.IsRemoved,
            new[]
            {
                new KeyValuePair<Expression<Func<Whiteboard, object>>, object>(x => x.Title, whiteboard.Title),
                new KeyValuePair<Expression<Func<Whiteboard, object>>, object>(x => x.ModifiedDate, whiteboard.ModifiedDate),
                new KeyValuePair<Expression<Func<Whiteboard, object>>, object>(x => x.ModifiedBy, whiteboard.ModifiedBy),
            });
    }

    /// <summary>
    /// Writes the given user reference into the creator, modifier or remover field of every board
    /// in the domain whose matching field has the same user id, so a user's stored details can be
    /// refreshed in bulk.
    /// </summary>
    public Task Update(string domainId, string[] keys, ResourceUserRef user, ResourceUserType userType)
    {
        var filterBuilder = Builders<Whiteboard>.Filter;

        var domainFilter = filterBuilder.Eq(w => w.DomainId, domainId);

        // The filter and the update use the same user field; any other userType throws here,
        // before the database is touched.
        var userFilter = userType switch
        {
            ResourceUserType.Creator => filterBuilder.Eq(w => w.CreatedBy.Id, user.Id),
            ResourceUserType.Modificator => filterBuilder.Eq(w => w.ModifiedBy.Id, user.Id),
            ResourceUserType.RemovedBy => filterBuilder.Eq(w => w.RemovedBy.Id, user.Id),
            _ => throw new ArgumentOutOfRangeException(nameof(userType), userType, null),
        };

        var filter = domainFilter & userFilter;

        // With an empty key array no key condition is added, so every board in the domain for that
        // user is updated.
        if (keys.Length > 0)
        {
            // One key uses an equality match and several keys use an $in match; the matched set is
            // the same.
            var keysFilter = keys.Length > 1 ? filterBuilder.In(w => w.Key, keys) : filterBuilder.Eq(w => w.Key, keys[0]);
            filter &= keysFilter;
        }

        var update = userType switch
        {
            ResourceUserType.Creator => Builders<Whiteboard>.Update.Set(w => w.CreatedBy, user),
            ResourceUserType.Modificator => Builders<Whiteboard>.Update.Set(w => w.ModifiedBy, user),
            ResourceUserType.RemovedBy => Builders<Whiteboard>.Update.Set(w => w.RemovedBy, user),
            _ => throw new ArgumentOutOfRangeException(nameof(userType), userType, null),
        };

        return _whiteboardRepository.UpdateMany(filter, update);
    }

    /// <summary>
    /// A null argument leaves that field unchanged, so callers can update user ids, link access or
    /// both.
    /// </summary>
    public async Task UpdateUserRights(string domainId, string key, string[]? newUserIds, ResourceLinkAccess? linkAccess)
    {
        var updateDefs = new List<KeyValuePair<Expression<Func<Whiteboard, object>>, object>>();
        if (newUserIds != null)
            updateDefs.Add(new(x => x.UserIds, newUserIds));
        if (linkAccess != null)
            updateDefs.Add(new(x => x.LinkAccess, linkAccess));
        // With both arguments null there is nothing to set, so the database is not called at all.
        if (updateDefs.Count > 0)
            await _whiteboardRepository.FindOneAndUpdate(
                w => w.DomainId == domainId && w.Key == key && !w.IsRemoved,
                updateDefs);
    }

    /// <summary>
    /// Writes the new owner into CreatedBy of the board with the given Id; the value comes from a
    /// factory delegate.
    /// </summary>
    public async Task ChangeOwner(Whiteboard whiteboard, ResourceUserRef newOwner)
    {
        await _whiteboardRepository.TryUpdateOne(
            whiteboard.Id,
            w => w.CreatedBy,
            () => newOwner);
    }

    /// <summary>
    /// Checks the creator's board limit before inserting. A blocked limit throws
    /// PaymentRequiredException and nothing is stored. A single-board limit blocks the creator's
    /// current active board, and that result is reported as the blocked flag. For any other limit
    /// the board is added unchanged.
    /// </summary>
    public async Task<WhiteboardCreateResult> Create(UserDomain domain, Whiteboard whiteboard)
    {
        var limit = await _whiteboardLimitChecker.GetUserWhiteboardsLimit(domain, whiteboard.CreatedBy.Id);
        var blocked = false;

        switch (limit)
        {
            case BlockedWhiteboardsLimit:
                throw new PaymentRequiredException("В пространстве заблокированы доски");

            case SingleWhiteboardLimit:
                blocked = await _whiteboardBlocker.BlockActiveUserWhiteboard(domain.Id, whiteboard.CreatedBy.Id);
                break;
        }

        await _whiteboardRepository.TryAdd(whiteboard);

        return new WhiteboardCreateResult(whiteboard, blocked);
    }

    /// <summary>
    /// Copies a board's elements under a new key and creates a board record owned by newOwner. The
    /// limit check matches Create, but the result of the blocking call is not returned.
    /// </summary>
    public async Task<Whiteboard> Clone(UserDomain domain, string key, string newTitle, string[] newUserIds, ResourceUserRef newOwner, ResourceLinkAccess? linkAccess, bool isOwner = true)
    {
        var limit = await _whiteboardLimitChecker.GetUserWhiteboardsLimit(domain, newOwner.Id);

        switch (limit)
        {
            case BlockedWhiteboardsLimit:
                throw new PaymentRequiredException("В пространстве заблокированы доски");

            case SingleWhiteboardLimit:
                await _whiteboardBlocker.BlockActiveUserWhiteboard(domain.Id, newOwner.Id);
                break;
        }

        var newKey = WhiteboardsHelper.CreateKey();
        // One timestamp is used for every copied element and for both creation and modification
        // dates of the new board, so they all carry exactly the same value.
        var utcDate = DateTime.UtcNow;

        var boardKey = new WhiteboardKey(domain.Id, key);
        var findBoardFilter = Builders<WhiteboardElement>.Filter.Eq(prop => prop.BoardKey, boardKey);

        // Callers who are not the owner get a copy without frames whose content is hidden and
        // without the elements placed in those frames.
        if (!isOwner)
        {
            var hiddenFramesFilter = await GetHiddenFramesFilter(boardKey);
            findBoardFilter &= hiddenFramesFilter;
        }

        // The copy is done on the server: the pipeline matches the source elements and projects
        // each one into a new element with the new board key, the same ObjId and Properties, and
        // the shared timestamp.
        var aggregate = _whiteboardElementsRepository.Aggregate()
                                                     .Match(findBoardFilter)
                                                     .Project<WhiteboardElement>(Builders<WhiteboardElement>.Projection.Expression(elem => new WhiteboardElement
                                                     {
                                                         BoardKey = new WhiteboardKey(domain.Id, newKey),
                                                         ObjId = elem.ObjId,
                                                         Properties = elem.Properties,
                                                         ModifyDate = utcDate,
                                                     })
                                                     );
        // The element copies are merged before the board record is added, so if this step throws,
        // no new board record exists.
        await _whiteboardElementsRepository.Merge(aggregate);

        var newWhiteboard = new Whiteboard
        {
            Key = newKey,
            Title = newTitle,
            DomainId = domain.Id,
            CreatedBy = newOwner,
            CreatedDate = utcDate,
            UserIds = newUserIds,
            ModifiedBy = newOwner,
            ModifiedDate = utcDate,
            LinkAccess = linkAccess,
        };
        await _whiteboardRepository.AddAsync(newWhiteboard);

        return newWhiteboard;
    }

    /// <summary>
    /// Builds a filter that drops hidden frames and their direct children from an element query;
    /// when no frame is hidden it returns an empty filter that matches everything.
    /// </summary>
    private async Task<FilterDefinition<WhiteboardElement>> GetHiddenFramesFilter(WhiteboardKey boardKey)
    {
        var builder = Builders<WhiteboardElement>.Filter;

        // Frames are the board's elements where any property value has type "frame"; they are
        // loaded in full so nesting can be worked out in memory.
        var frames = await _whiteboardElementsRepository.GetAll()
                                                        .Where(e => e.BoardKey == boardKey && e.Properties.Values.Any(p => p.Type == "frame"))
                                                        .ToListAsync();

        var hiddenFrameObjIds = FindHiddenFramesRecursive(frames);
        if (hiddenFrameObjIds.Count == 0)
            return builder.Empty;

        var framesWithHiddenContentFilter = Builders<WhiteboardElement>.Filter.In(e => e.ObjId, hiddenFrameObjIds);
        // The field path reaches the parentId stored in the pos2 property, the same value
        // FindHiddenFramesRecursive reads, so an element whose parent is any hidden frame,
        // including a nested one, is matched.
        var containedInHiddenFramesFilter = Builders<WhiteboardElement>.Filter.In("props.pos2.value.v.parentId.v", hiddenFrameObjIds);

        // Not(Or(...)) keeps an element only when it is neither a hidden frame nor a child of one.
        var hiddenFramesFilter = builder.Not(builder.Or(framesWithHiddenContentFilter, containedInHiddenFramesFilter));

        return hiddenFramesFilter;
    }

    /// <summary>
    /// Для элементов, находящихся в скрытом контенте
    /// </summary>
    private static HashSet<string> FindHiddenFramesRecursive(IReadOnlyCollection<WhiteboardElement> frames)
    {
        // Frames whose own contentHidden flag is true form the starting set.
        var initiallyHiddenFrames = frames.Where(frame => frame.GetSimplePropertyValue<bool>("contentHidden"));
        var hiddenFrameObjIds = initiallyHiddenFrames.Select(frame => frame.ObjId).ToHashSet();
        if (hiddenFrameObjIds.Count == 0)
            return [];

        // Repeats passes until one adds nothing: a frame whose parent frame is already in the set
        // joins it. For example, with A hidden, B inside A and C inside B, C may only be added in
        // a later pass than B. Each repeated pass adds at least one frame, so the number of passes
        // is bounded by the number of frames.
        bool updated;
        do
        {
            updated = false;
            // Frames already in the set are skipped, so a frame is never added twice.
            foreach (var frame in frames.Where(frame => !hiddenFrameObjIds.Contains(frame.ObjId)))
            {
                var parentFrameId = frame.GetSimplePropertyValue<string>("pos2", "parentId");
                // Top-level frames have no parent id and cannot inherit hiding.
                if (parentFrameId == null)
                    continue;
                if (hiddenFrameObjIds.Contains(parentFrameId))
                {
                    hiddenFrameObjIds.Add(frame.ObjId);
                    updated = true;
                }
            }
        } while (updated);

        return hiddenFrameObjIds;
    }

    /// <summary>
    /// Deletes softly: the board stays stored but is marked removed, with the date and the remover.
    /// A board that is already removed is not matched, so a second delete changes nothing.
    /// </summary>
    public async Task Delete(UserDomain domain, string key, ResourceUserRef user)
    {
        var deletedWhiteboard = await _whiteboardRepository.FindOneAndUpdate(
            w => w.DomainId == domain.Id && w.Key == key && !w.IsRemoved,
            new[]
            {
                new KeyValuePair<Expression<Func<Whiteboard, object>>, object>(x => x.IsRemoved, true),
                new KeyValuePair<Expression<Func<Whiteboard, object>>, object>(x => x.RemovedDate, DateTime.UtcNow),
                new KeyValuePair<Expression<Func<Whiteboard, object>>, object>(x => x.RemovedBy, user),
            });

        // The property pattern is false when nothing matched, so a missing board skips the unblock
        // step.
        if (deletedWhiteboard is { IsActive: true })
        {
            // The limit is checked for the board's creator, not for the user who deleted it.
            var userLimit = await _whiteboardLimitChecker.GetUserWhiteboardsLimit(domain, deletedWhiteboard.CreatedBy.Id);
            // Under a single-board limit, removing the active board lets the owner's last board be
            // unblocked.
            if (userLimit is SingleWhiteboardLimit)
                await _whiteboardBlocker.UnblockLastUserWhiteboard(deletedWhiteboard.CreatedBy.Id);
        }
    }

    /// <summary>
    /// Recent-board searches are rewritten by WrapFetch before the search service runs.
    /// </summary>
    public async Task<SearchResult<Whiteboard>> Get(WhiteboardSearchRequest request)
    {
        return await WrapFetch(_whiteboardsSearchService.Get, request);
    }

    public async Task<long> Count(WhiteboardSearchRequest request)
    {
        return await WrapFetch(_whiteboardsSearchService.Count, request);
    }

    /// <summary>
    /// Returns null when the key is unknown in the domain or the board is removed.
    /// </summary>
    public async Task<Whiteboard?> Get(string domainId, string key)
    {
        return await _whiteboardRepository.GetAll()
                                          .Where(w => w.DomainId == domainId && w.Key == key && !w.IsRemoved)
                                          .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Returns boards of one domain by key, newest first, at most take items; an empty key array
    /// places no key restriction.
    /// </summary>
    public async Task<Whiteboard[]> Get(string domainId, string[] keys, int take)
    {
        var filter = Builders<Whiteboard>.Filter;

        var domainFilter = filter.Eq(w => w.DomainId, domainId);
        // Not(Eq(true)) also matches documents where IsRemoved is missing, not only where it is
        // false.
        var notRemovedFilter = filter.Not(filter.Eq(w => w.IsRemoved, true));
        var keysFilter = keys.Length switch
        {
            0 => filter.Empty,
            1 => filter.Eq(w => w.Key, keys[0]),
            _ => filter.In(w => w.Key, keys),
        };

        var queryFilter = domainFilter & notRemovedFilter & keysFilter;

        // The collation uses secondary strength, so string comparisons ignore case but not
        // accents; under MongoDB rules a take of 0 means no limit.
        var whiteboards = await _whiteboardRepository.Find(queryFilter, new FindOptions<Whiteboard, Whiteboard>
        {
            Collation = new Collation("en_US", strength: CollationStrength.Secondary),
            Sort = new SortDefinitionBuilder<Whiteboard>().Descending(x => x.CreatedDate),
            Limit = take,
        });

        return whiteboards.ToArray();
    }

    /// <summary>
    /// Not limited to one domain. With an empty key array and includeRemoved true, every stored
    /// board is returned.
    /// </summary>
    public async Task<Whiteboard[]> Get(string[] keys, bool includeRemoved)
    {
        var filter = Builders<Whiteboard>.Filter;

        var keysFilter = keys.Length switch
        {
            0 => filter.Empty,
            1 => filter.Eq(w => w.Key, keys[0]),
            _ => filter.In(w => w.Key, keys),
        };

        var removedFilter = includeRemoved
                                ? filter.Empty
                                : filter.Not(filter.Eq(w => w.IsRemoved, true));

        var queryFilter = keysFilter & removedFilter;

        var whiteboards = await _whiteboardRepository.Find(queryFilter, new FindOptions<Whiteboard, Whiteboard>
        {
            Collation = new Collation("en_US", strength: CollationStrength.Secondary),
            Sort = new SortDefinitionBuilder<Whiteboard>().Descending(x => x.CreatedDate),
        });
        return whiteboards.ToArray();
    }

    /// <summary>
    /// Returns the boards of a domain where the chosen user field holds userId; an unknown userType
    /// throws before querying.
    /// </summary>
    public async Task<Whiteboard[]> Get(string domainId, string userId, ResourceUserType userType, bool includeRemovedWhiteboards)
    {
        var fb = Builders<Whiteboard>.Filter;

        var domainFilter = fb.Eq(w => w.DomainId, domainId);

        var filter = domainFilter;
        filter &= userType switch
        {
            ResourceUserType.Creator => fb.Eq(w => w.CreatedBy.Id, userId),
            ResourceUserType.Modificator => fb.Eq(w => w.ModifiedBy.Id, userId),
            ResourceUserType.RemovedBy => fb.Eq(w => w.RemovedBy.Id, userId),
            _ => throw new ArgumentOutOfRangeException(nameof(userType), userType, null),
        };

        if (!includeRemovedWhiteboards)
            filter &= fb.Not(fb.Eq(w => w.IsRemoved, true));

        var whiteboards = await _whiteboardRepository.Find(filter);
        return whiteboards.ToArray();
    }

    /// <summary>
    /// Only calls the base implementation and returns its page unchanged.
    /// </summary>
    public override async Task<ProtectedPage<IResource>> GetAccessibleForUser(string domainId, IReadOnlyCollection<string> keys, string userId, int take, string? pageTokenString, IHashEvaluator hashEvaluator)
    {
        var parent = await base.GetAccessibleForUser(domainId, keys, userId, take, pageTokenString, hashEvaluator);
        return parent;
    }

    /// <summary>
    /// Selects boards active within the half-open range [from, to) whose last activity is later
    /// than their last pruning, meaning they have changed since they were last pruned.
    /// </summary>
    public async Task<IReadOnlyCollection<Whiteboard>> GetNotPrunedWhiteboards(DateTime fromLastActivityDate, DateTime toLastActivityDate)
    {
        return await _whiteboardRepository.GetAll()
                                          .Where(b => b.LastActivityDate >= fromLastActivityDate && b.LastActivityDate < toLastActivityDate && b.LastActivityDate > b.LastPruningDate)
                                          .ToArrayAsync();
    }

    /// <summary>
    /// Counts non-removed boards of the domain that have no import info, meaning they were created
    /// here rather than imported.
    /// </summary>
    public async Task<int> CountNotImported(string domainId)
    {
        return await _whiteboardRepository.GetAll()
                                          .CountAsync(w => w.DomainId == domainId && !w.IsRemoved && w.ImportInfo == null);
    }

    public async Task<WhiteboardsCountResult> Count(string domainId)
    {
        // The database groups non-removed boards by IsBlocked and returns at most two rows, one
        // count per flag value.
        var counts = await _whiteboardRepository.GetAll()
                                                .Where(w => w.DomainId == domainId && !w.IsRemoved)
                                                .GroupBy(w => w.IsBlocked, w => w.Id)
                                                .Select(g => new
                                                {
                                                    IsBlocked = g.Key,
                                                    Count = g.Count(),
                                                })
                                                .ToListAsync();

        // The rows are grouped again in memory and summed into a dictionary keyed by the flag, so
        // each value is looked up directly.
        var erasedCountsByExistence = counts
                                      .GroupBy(g => g.IsBlocked, g => g.Count)
                                      .ToDictionary(g => g.Key, g => g.Sum());

        // A missing flag value counts as 0. With 3 blocked and 5 unblocked boards the result is
        // (8, 3, 5): the total, then the blocked count, then the unblocked count.
        var existingCount = erasedCountsByExistence.GetValueOrDefault(true);
        var erasedCount = erasedCountsByExistence.GetValueOrDefault(false);

        return new WhiteboardsCountResult(existingCount + erasedCount, existingCount, erasedCount);
    }

    /// <summary>
    /// Groups the domain's non-removed imported boards by import source; a source with no boards is
    /// absent from the dictionary.
    /// </summary>
    public async Task<Dictionary<WhiteboardImportSource, int>> CountImportedBySources(string domainId)
    {
        return await _whiteboardRepository.GetAll()
                                          .Where(w => w.DomainId == domainId && !w.IsRemoved && w.ImportInfo != null)
                                          .GroupBy(w => w.ImportInfo!.Source)
                                          .ToDictionaryAsync(w => w.Key, w => w.Count());
    }

    /// <summary>
    /// Matches boards by key alone across all domains, including removed ones; the key collection
    /// becomes an $in condition.
    /// </summary>
    public async Task SetActivityDate(IEnumerable<string> keys, DateTime activityDate)
    {
        var update = Builders<Whiteboard>.Update.Set(x => x.LastActivityDate, activityDate);
        await _whiteboardRepository.TryUpdateMany(w => keys.Contains(w.Key), update);
    }

    /// <summary>
    /// Same matching as SetActivityDate, but sets the modification date.
    /// </summary>
    public async Task SetModifiedDate(IEnumerable<string> keys, DateTime modifiedDate)
    {
        var update = Builders<Whiteboard>.Update.Set(x => x.ModifiedDate, modifiedDate);
        await _whiteboardRepository.TryUpdateMany(w => keys.Contains(w.Key), update);
    }

    /// <summary>
    /// Matches by domain and key without the IsRemoved check, so a removed board's pruning date can
    /// still be set.
    /// </summary>
    public async Task SetPruningDate(string domainId, string key, DateTime pruningDate)
    {
        await _whiteboardRepository.FindOneAndUpdate(
            w => w.DomainId == domainId && w.Key == key,
            new[]
            {
                new KeyValuePair<Expression<Func<Whiteboard, object>>, object>(x => x.LastPruningDate, pruningDate),
            });
    }

    /// <summary>
    /// Both counts use the same query of the domain's non-removed, non-imported boards created
    /// between the dates: the first holds only the user's boards, the second all of them. Running
    /// the query twice means two database round trips.
    /// </summary>
    public async Task<ResourceCountResult> GetUserWhiteboardsCount(string domainId, string userId, DateTime fromDate, DateTime toDate)
    {
        var createdWhiteboardsQuery =
            _whiteboardRepository.GetAll()
                                 .Where(whiteboard => whiteboard.DomainId == domainId &&
                                                      !whiteboard.IsRemoved &&
                                                      whiteboard.ImportInfo == null)
                                 .BetweenDates(x => x.CreatedDate, fromDate, toDate);

        var count = await createdWhiteboardsQuery.CountAsync(whiteboard => whiteboard.CreatedBy.Id == userId);

        return new ResourceCountResult(count, await createdWhiteboardsQuery.CountAsync());
    }

    /// <summary>
    /// Counts the user's boards across all domains that are neither removed nor blocked.
    /// </summary>
    public async Task<int> GetUserActiveWhiteboardsCount(string userId)
    {
        return await _whiteboardRepository.GetAll()
                                          .CountAsync(whiteboard => whiteboard.CreatedBy.Id == userId &&
                                                                    !whiteboard.IsRemoved &&
                                                                    !whiteboard.IsBlocked);
    }

    /// <summary>
    /// Maps each owner to the number of non-removed boards they created; users with no such boards
    /// are absent, not mapped to zero.
    /// </summary>
    public async Task<Dictionary<string, int>> GetUsersWhiteboardsCount(IEnumerable<string> userIds, CancellationToken cancellationToken = default)
    {
        return await _whiteboardRepository.GetAll()
                                          .Where(w => userIds.Contains(w.CreatedBy.Id) && !w.IsRemoved)
                                          .GroupBy(w => w.CreatedBy.Id, w => w.Id)
                                          .Select(g => new
                                          {
                                              Owner = g.Key,
                                              Count = g.Count(),
                                          })
                                          .ToDictionaryAsync(g => g.Owner, g => g.Count, cancellationToken);
    }

    /// <summary>
    /// Maps each owner to the latest ModifiedDate among their non-removed boards; users without
    /// boards are absent.
    /// </summary>
    public async Task<Dictionary<string, DateTime>> GetMaxModifiedDateForUsersWhiteboards(IEnumerable<string> userIds)
    {
        return await _whiteboardRepository.GetAll()
                                          .Where(w => userIds.Contains(w.CreatedBy.Id) && !w.IsRemoved)
                                          .GroupBy(w => w.CreatedBy.Id, w => w.ModifiedDate)
                                          .Select(g => new
                                          {
                                              Owner = g.Key,
                                              MaxModifiedDate = g.Max(),
                                          })
                                          .ToDictionaryAsync(g => g.Owner, g => g.MaxModifiedDate);
    }

    /// <summary>
    /// Uses the limit lookup that takes only a user id; any limit except a blocked one counts as
    /// allowed.
    /// </summary>
    public async Task<bool> HasUserAllowedWhiteboards(string userId)
    {
        var paidService = await _whiteboardLimitChecker.GetUserWhiteboardsLimit(userId);
        return paidService is not BlockedWhiteboardsLimit;
    }

    /// <summary>
    /// Removed boards count too, so a domain whose boards were all deleted still returns true.
    /// </summary>
    public async Task<bool> HasAnyWhiteboard(string domainId)
    {
        return await _whiteboardRepository.GetAll().AnyAsync(whiteboard => whiteboard.DomainId == domainId);
    }

    /// <summary>
    /// Only for recent membership, it replaces the request's keys with the user's recent board keys
    /// and marks them for inclusion. The with expression gives a copy, so the caller's request
    /// stays unchanged.
    /// </summary>
    private async Task<T> WrapFetch<T>(Func<WhiteboardSearchRequest, Task<T>> fetch, WhiteboardSearchRequest request)
    {
        if (request.Membership != WhiteboardMembership.Recent)
            return await fetch.Invoke(request);

        var recentWhiteboardsKeysAsync = await _recentWhiteboardsService.GetUserRecentWhiteboardKeys(request.DomainId, request.MemberId);
        request = request with
                  {
                      Keys = recentWhiteboardsKeysAsync.ToArray(),
                      KeysConsideration = WhiteboardKeysConsideration.Include,
                  };

        return await fetch.Invoke(request);
    }

    /// <summary>
    /// Kept in a field of its own as well as in the base class, so the extended repository
    /// operations are available here.
    /// </summary>
    private readonly IExtendedRepository<Whiteboard> _whiteboardRepository;
    private readonly IWhiteboardElementsRepository _whiteboardElementsRepository;
    private readonly IWhiteboardsSearchService _whiteboardsSearchService;
    private readonly IRecentWhiteboardsService _recentWhiteboardsService;
    private readonly IWhiteboardBlocker _whiteboardBlocker;
    private readonly IWhiteboardLimitChecker _whiteboardLimitChecker;
}
