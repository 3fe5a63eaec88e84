/*
 * Changes the blocked state of whiteboards in the repository and announces newly blocked keys over
 * the message sender. Each block method first reads keys of whiteboards that are not removed,
 * hands block or unblock models to ApplyBlockStateModifications, and logs. It then passes the
 * blocked keys to PublishWhiteboardsBlockedEvent. The unblock methods only apply a model and log;
 * they publish nothing. SetSingleActiveWhiteboard keeps each unlicensed user's most recently
 * modified whiteboard in a domain unblocked and blocks the rest, while users passed as licensed
 * get all their whiteboards unblocked. The class holds no state between calls beyond the injected
 * repository, sender and logger.
 */
using Backyard;
using Backyard.Data.Extensions;
using Backyard.Messaging;

using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using TelnoVik.Talk.Resources.Events;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;
using TelnoVik.Talk.Whiteboards.Repositories;
using TelnoVik.Talk.Whiteboards.Services.Limiting.Events;
using TelnoVik.Talk.Whiteboards.Services.Limiting.Models;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting;

public class WhiteboardBlocker : IWhiteboardBlocker
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ConvertConstructorToMemberInitializers")]
    public WhiteboardBlocker(IWhiteboardRepository whiteboardRepository, IMessageSender messageSender, ILogger<WhiteboardBlocker> logger)
    {
        _whiteboardRepository = whiteboardRepository;
        _messageSender = messageSender;
        _logger = logger;
    }

    /// <summary>
    /// Returns false when the user has no whiteboard that is both not removed and not blocked,
    /// otherwise blocks exactly one of them. The query filters by creator only and has no ordering,
    /// so which unblocked whiteboard is picked is left to the database. domainId is used only for
    /// the block model and the published events.
    /// </summary>
    public async Task<bool> BlockActiveUserWhiteboard(string domainId, string userId)
    {
        var activeWhiteboard = await _whiteboardRepository.GetAll()
                                                          .Where(w => w.CreatedBy.Id == userId && !w.IsRemoved && !w.IsBlocked)
                                                          .FirstOrDefaultAsync();

        if (activeWhiteboard == null)
        {
            return false;
        }

        await _whiteboardRepository.ApplyBlockStateModifications(new BlockSingleWhiteboardModel(domainId, activeWhiteboard.Key));

        await PublishWhiteboardsBlockedEvent(domainId, activeWhiteboard.Key);

        _logger.LogInformation("Заблокирована доска {whiteboardKey} у пользователя {userId}", activeWhiteboard.Key, userId);

        return true;
    }

    public async Task UnblockLastUserWhiteboard(string userId)
    {
        // The descending ModifiedDate sort makes FindOneAndUpdate touch only the newest
        // non-removed whiteboard of the user, setting IsBlocked to false whether or not it was
        // blocked. Nothing is published, and the log line is written even when the user has no
        // whiteboard at all.
        await _whiteboardRepository.FindOneAndUpdate(w => w.CreatedBy.Id == userId && !w.IsRemoved,
                                                     new[]
                                                     {
                                                         new KeyValuePair<System.Linq.Expressions.Expression<Func<Entities.Whiteboard, object>>, object>(x => x.IsBlocked, false),
                                                     },
                                                     new FindOneAndUpdateOptions<Entities.Whiteboard>
                                                     {
                                                         Sort = Builders<Entities.Whiteboard>.Sort.Descending(w => w.ModifiedDate),
                                                     });

        _logger.LogInformation("Разблокирована последняя активная доска у пользователя {userId}", userId);
    }

    /// <summary>
    /// A null userIdsWithLicense treats every creator in the domain as unlicensed, so each of them
    /// is cut down to one unblocked whiteboard.
    /// </summary>
    public async Task SetSingleActiveWhiteboard(string domainId, IEnumerable<string>? userIdsWithLicense = null)
    {
        var notDeletedWhiteboards = _whiteboardRepository.GetAll().Where(w => w.DomainId == domainId && !w.IsRemoved);

        // Whiteboards of licensed users are left out of the grouping so they are not reduced to
        // one; they are unblocked wholesale further down.
        if (userIdsWithLicense != null)
            notDeletedWhiteboards = notDeletedWhiteboards.Where(w => !userIdsWithLicense.Contains(w.CreatedBy.Id));

        // The sort comes before the grouping, and the loop relies on that order carrying into each
        // group so that First is the newest key. Already blocked whiteboards are included, so the
        // newest is chosen among all non-removed ones.
        var userWhiteboardsMap = await notDeletedWhiteboards
                                       .OrderByDescending(w => w.ModifiedDate)
                                       .GroupBy(w => w.CreatedBy.Id, w => w.Key)
                                       .ToListAsync();

        var modifications = new List<IWhiteboardModification>();
        var blockedWhiteboardKeys = new List<string>();
        foreach (var group in userWhiteboardsMap)
        {
            // Example: a user with keys A (newest), B and C gives UnblockSingleWhiteboardModel for
            // A and BlockManyWhiteboardsModel for [B, C]; a user with only A gets just the unblock
            // model.
            var userLastWhiteboardKey = group.First();
            var userWhiteboardsToBlock = group.Skip(1).ToList();
            modifications.Add(new UnblockSingleWhiteboardModel(domainId, userLastWhiteboardKey));
            if (userWhiteboardsToBlock.Any())
            {
                modifications.Add(new BlockManyWhiteboardsModel(domainId, userWhiteboardsToBlock));
                blockedWhiteboardKeys.AddRange(userWhiteboardsToBlock);
            }
        }

        // Each licensed user gets the same UnblockUserWhiteboardsModel that UnblockUserWhiteboards
        // applies. A null list becomes empty, so no models are added for it.
        var licensedUserModels = userIdsWithLicense?.Select(
                      userId => new UnblockUserWhiteboardsModel(userId));
        if (licensedUserModels == null)
            licensedUserModels = [];
        var unblockWhiteboardModels = licensedUserModels;
        modifications.AddRange(unblockWhiteboardModels);

        // The list is empty only when no non-removed whiteboards matched and no licensed user ids
        // were given, and in that case the repository is not called.
        if (modifications.Any())
        {
            await _whiteboardRepository.ApplyBlockStateModifications(modifications);
        }

        // The keys here can include whiteboards that were already blocked, because the query does
        // not filter on IsBlocked. The logged user count is the number of groups, including users
        // who had a single whiteboard and lost nothing.
        if (blockedWhiteboardKeys.Any())
        {
            _logger.LogInformation("Заблокировано {blockedWhiteboardsCount} досок в пространстве {domaindId} у {usersCount} пользователей",
                                   blockedWhiteboardKeys.Count, domainId, userWhiteboardsMap.Count);
            await PublishWhiteboardsBlockedEvent(domainId, blockedWhiteboardKeys);
        }
    }

    public async Task UnblockDomainWhiteboards(string domainId)
    {
        await _whiteboardRepository.ApplyBlockStateModifications(new UnblockDomainWhiteboardsModel(domainId));

        _logger.LogInformation("Разблокированы все доски в пространстве {domainId}", domainId);
    }

    public async Task BlockDomainWhiteboards(string domainId)
    {
        // Only whiteboards that are currently unblocked are collected, so the events mention only
        // whiteboards whose state changes.
        var domainWhiteboardKeys = await _whiteboardRepository.GetAll()
                                                              .Where(w => w.DomainId == domainId && !w.IsRemoved && !w.IsBlocked)
                                                              .Select(w => w.Key)
                                                              .ToListAsync();
        if (!domainWhiteboardKeys.Any())
            return;

        // Keys are split into models of at most 1000. For example, 2500 keys give three models
        // with 1000, 1000 and 500 keys. Events are chunked separately, by 100, in
        // PublishWhiteboardsBlockedEvent.
        var modifications = domainWhiteboardKeys.Chunk(1000).Select(keys => new BlockManyWhiteboardsModel(domainId, keys)).ToList();
        await _whiteboardRepository.ApplyBlockStateModifications(modifications);

        _logger.LogInformation("Заблокировано {blockedWhiteboardsCount} досок в пространстве {domaindId}", domainWhiteboardKeys.Count, domainId);
        await PublishWhiteboardsBlockedEvent(domainId, domainWhiteboardKeys);
    }

    public async Task UnblockUserWhiteboards(string userId)
    {
        await _whiteboardRepository.ApplyBlockStateModifications(new UnblockUserWhiteboardsModel(userId));

        _logger.LogInformation("Разблокированы все доски пользователя {userId}", userId);
    }

    public async Task BlockUserWhiteboardsExceptLast(string domainId, string userId)
    {
        // Sorting newest first and skipping one keeps the newest unblocked whiteboard. Already
        // blocked ones are filtered out first. For example, if A (newest) is blocked and B and C
        // are not, B stays unblocked and only C is blocked.
        var whiteboardKeysToBlock = await _whiteboardRepository.GetAll()
                                                               .Where(w => w.CreatedBy.Id == userId && !w.IsRemoved && !w.IsBlocked)
                                                               .OrderByDescending(w => w.ModifiedDate)
                                                               .Skip(1)
                                                               .Select(w => w.Key)
                                                               .ToListAsync();
        if (!whiteboardKeysToBlock.Any())
            return;

        var modifications = new List<IWhiteboardModification>
        {
            new BlockManyWhiteboardsModel(domainId, whiteboardKeysToBlock),
        };
        await _whiteboardRepository.ApplyBlockStateModifications(modifications);

        _logger.LogInformation("Заблокировано {blockedWhiteboardsCount} досок пользователя {userId}", whiteboardKeysToBlock.Count, userId);
        await PublishWhiteboardsBlockedEvent(domainId, whiteboardKeysToBlock);
    }

    public async Task BlockUserWhiteboards(string domainId, string userId)
    {
        var userWhiteboardKeys = await _whiteboardRepository.GetAll()
                                                            .Where(w => w.CreatedBy.Id == userId && !w.IsRemoved && !w.IsBlocked)
                                                            .Select(w => w.Key)
                                                            .ToListAsync();
        // The list always holds one model, so the repository is called even when the user has no
        // unblocked whiteboards and the key list is empty. Only the log and the events depend on
        // keys being found.
        var modifications = new List<IWhiteboardModification>
        {
            new BlockManyWhiteboardsModel(domainId, userWhiteboardKeys),
        };

        if (modifications.Any())
        {
            await _whiteboardRepository.ApplyBlockStateModifications(modifications);
        }

        if (userWhiteboardKeys.Any())
        {
            _logger.LogInformation("Заблокировано {blockedWhiteboardsCount} досок пользователя {userId}", userWhiteboardKeys.Count, userId);
            await PublishWhiteboardsBlockedEvent(domainId, userWhiteboardKeys);
        }
    }

    /// <summary>
    /// The params collection lets callers pass a single key or a whole list. Each chunk of up to
    /// 100 keys produces two events: a WhiteboardsBlockedEvent and a ResourcesPropsChangedEvent
    /// marking IsBlocked true. For example, 250 keys give 3 chunks and 6 events. The events are
    /// awaited one after another, so if a publish fails partway, the earlier chunks have already
    /// gone out while the later ones are not sent.
    /// </summary>
    private async Task PublishWhiteboardsBlockedEvent(string domainId, params IEnumerable<string> blockedWhiteboardKeys)
    {
        foreach (var blockedWhiteboardKeysChunk in blockedWhiteboardKeys.Chunk(100))
        {
            await _messageSender.PublishEventAsync(new WhiteboardsBlockedEvent
            {
                DomainId = domainId,
                WhiteboardKeys = blockedWhiteboardKeysChunk,
            });
            await _messageSender.PublishEventAsync(new ResourcesPropsChangedEvent
            {
                ResourceType = ApiResourceType.Whiteboard,
                DomainId = domainId,
                ResourceKeys = blockedWhiteboardKeysChunk,
                ResourceAdditionalProps = new Dictionary<string, object>
                {
                    { "IsBlocked", true },
                },
            });
        }
    }

    private readonly IWhiteboardRepository _whiteboardRepository;
    private readonly Backyard.Messaging.IMessageSender _messageSender;
    private readonly ILogger<WhiteboardBlocker> _logger;
}
