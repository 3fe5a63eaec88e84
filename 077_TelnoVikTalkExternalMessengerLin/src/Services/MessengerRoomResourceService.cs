/*
 * Serves messenger rooms as resources built from the requested keys, with no storage behind them.
 * Every method maps each key to a room in input order. The paged variant passes those rooms
 * through an in-memory paginator keyed by Key.
 */
using System.Linq.Expressions;
using Talk.Platform.Common.Encryption;
using TelnoVik.Talk.Common.Pagination;
using TelnoVik.Talk.Common.Pagination.HashEvaluator;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Services;

namespace TelnoVik.Talk.ExternalMessengerLinks.Services;

public record MessengerRoom : IResource
{
    public required string Key { get; init; }
    public required string DomainId { get; init; }
    public string Title { get; init; } = null!;
    public DateTime CreatedDate { get; init; }

    /// <summary>
    /// Any user may access any messenger room, because userId is never checked.
    /// </summary>
    public bool IsAccessibleToUser(string userId)
    {
        return true;
    }
}

public class MessengerRoomResourceService : IResourceService
{
    public ResourceType ResourceType => ResourceType.MessengerRoom;

    public MessengerRoomResourceService(IEncryptionService encryptionService)
    {
        // The paginator is created once per service instance and reused on every call.
        _paginationService = new InMemoryPaginationService<MessengerRoom>(encryptionService);
    }

    public Task<ProtectedPage<IResource>> GetAccessibleForUser(
        string domainId,
        IReadOnlyCollection<string> keys,
        string userId,
        int take,
        string? pageTokenString = null,
        IHashEvaluator? hashEvaluator = null)
    {
        // Each key becomes one room, so duplicate keys give duplicate rooms and an empty key list
        // gives an empty page.
        var messengerRooms = keys.Select(x => CreateMessengerRoom(domainId, x)).ToArray();
        // The token and the page use the same Key selector, so a token returned by one call lines
        // up with the next call.
        var pageToken = _paginationService.CreatePageToken(pageTokenString, x => x.Key);
        var page = _paginationService.GetPage(messengerRooms, pageToken, x => x.Key, take, hashEvaluator: hashEvaluator);
        return Task.FromResult(new ProtectedPage<IResource>(page.Entities, page.NextPageToken, page.PrevPageToken));
    }

    public Task<IReadOnlyCollection<IResource>> Get(string domainId, IReadOnlyCollection<string> keys)
    {
        var resources = keys.Select(x => CreateMessengerRoom(domainId, x)).ToArray();
        return Task.FromResult((IReadOnlyCollection<IResource>)resources);
    }

    public Task<IResource> Get(string domainId, string key)
    {
        var resource = CreateMessengerRoom(domainId, key);
        return Task.FromResult((IResource)resource);
    }

    /// <summary>
    /// Title is empty and CreatedDate is DateTime.MinValue because nothing about the room is known
    /// beyond its key.
    /// </summary>
    private static MessengerRoom CreateMessengerRoom(string domainId, string key)
    {
        return new MessengerRoom
            {
                DomainId = domainId,
                Key = key,
                Title = string.Empty,
                CreatedDate = DateTime.MinValue
            };
    }

    private readonly InMemoryPaginationService<MessengerRoom> _paginationService;
}
