/*
 * Turns actor references into Actor objects by loading the domain, user or application they name.
 * A reference that is already an Actor comes back unchanged. In a batch, registered users are
 * loaded in one query and the rest are resolved one by one. Results keep the input order, and a
 * missing user or application throws KeyNotFoundException.
 */
using Talk.Platform.Common.Actors;
using TelnoVik.Talk.Actors.Entities;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Platform.Users.Services;

namespace TelnoVik.Talk.Actors.Services;

public interface IActorsService
{
    /// <summary>
    /// Throws KeyNotFoundException when the user or application behind the reference is gone.
    /// </summary>
    Task<Actor> EnsureActor(IActorRef actorRef);

    /// <summary>
    /// The given domain is used for every reference, whatever DomainId the reference carries.
    /// </summary>
    Task<Actor[]> EnsureActors(UserDomain domain, IEnumerable<IActorRef> actorRefs);
}

internal class ActorsService(IUserDomainsService domains, IUsersService users, IExtendedRepository<DomainApplication> applications) : IActorsService
{
    public async Task<Actor> EnsureActor(IActorRef actorRef)
    {
        if (actorRef is Actor actor)
            return actor;
        return await Resolve(await domains.EnsureDomainById(actorRef.DomainId), actorRef);
    }

    public async Task<Actor[]> EnsureActors(UserDomain domain, IEnumerable<IActorRef> actorRefs)
    {
        var refs = actorRefs.ToArray();
        // References that are already Actors are skipped, so only users still to be loaded are
        // queried.
        var userIds = refs.Where(r => r is not Actor && r.Type == ActorType.RegisteredUser).Select(r => r.Id).ToArray();
        var usersById = (await users.GetByIds(userIds)).ToDictionary(u => u.Id);
        var result = new List<Actor>();
        foreach (var actorRef in refs)
        {
            if (actorRef is Actor actor)
                result.Add(actor);
            else if (actorRef.Type == ActorType.RegisteredUser)
                result.Add(new RegisteredUserActor(domain, usersById.GetValueOrDefault(actorRef.Id) ?? throw NotFound(actorRef), null));
            else
                result.Add(await Resolve(domain, actorRef));
        }
        return result.ToArray();
    }

    /// <summary>
    /// A user or application found in another domain is treated as missing. Internal client,
    /// anonymous-user and anonymous references need no lookup.
    /// </summary>
    private async Task<Actor> Resolve(UserDomain domain, IActorRef actorRef) =>
        actorRef.Type switch
        {
            ActorType.RegisteredUser => new RegisteredUserActor(domain, await users.GetById(actorRef.Id) is { } user && user.DomainId == domain.Id ? user : throw NotFound(actorRef), null),
            ActorType.Application => new ApplicationActor(domain, await applications.GetById(actorRef.Id) is { } app && app.DomainId == domain.Id ? app : throw NotFound(actorRef)),
            ActorType.InternalClient => new InternalClientActor(domain, actorRef.Id),
            ActorType.AnonymousUser => new AnonymousUserActor(domain, actorRef.Id, null, null),
            ActorType.Anonymous => new AnonymousActor(domain),
            _ => throw new ArgumentOutOfRangeException(nameof(actorRef), actorRef.Type, "Неизвестный тип актора"),
        };

    /// <summary>
    /// The message says the actor was not found and names it by global id, for example
    /// "d1:Application:a7".
    /// </summary>
    private static KeyNotFoundException NotFound(IActorRef actorRef) => new($"Актор {actorRef.GetGlobalId()} не найден");
}
