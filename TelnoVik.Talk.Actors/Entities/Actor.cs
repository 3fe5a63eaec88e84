/*
 * An IActorRef is only a domain, a kind and an id. ActorRef is its value form, and Actor
 * subclasses are the same reference tied to a user, application or other entity. Because Actor
 * implements IActorRef, callers can pass either form, and ActorsService returns an Actor
 * unchanged. Disabled is false unless a kind overrides it: registered users are disabled when
 * inactive, and applications when removed or expired.
 */
using Talk.Platform.Common.Actors;
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.SignInTokens;

namespace TelnoVik.Talk.Actors.Entities;

public interface IActorRef
{
    string DomainId { get; }
    ActorType Type { get; }
    string Id { get; }
}

/// <summary>
/// Record equality compares all three parts, so equal references built in different places match.
/// </summary>
public record ActorRef(string DomainId, ActorType Type, string Id) : IActorRef;

public static class ActorRefExtensions
{
    /// <summary>
    /// Unique across domains and actor kinds.
    /// </summary>
    public static string GetGlobalId(this IActorRef actorRef) => $"{actorRef.DomainId}:{actorRef.Type}:{actorRef.Id}";
}

/// <summary>
/// Who acts in a domain, resolved to its entity.
/// </summary>
public abstract class Actor(UserDomain domain, ActorType type, string id) : IActorRef
{
    public UserDomain Domain { get; } = domain;
    public string DomainId => Domain.Id;
    public ActorType Type { get; } = type;
    public string Id { get; } = id;
    public virtual bool Disabled => false;
    /// <summary>
    /// Both anonymous kinds count, whether or not the anonymous user has a name or session.
    /// </summary>
    public bool IsAnonymous => Type is ActorType.Anonymous or ActorType.AnonymousUser;

    /// <summary>
    /// Picks the function for this actor's kind; other is for kinds without their own.
    /// </summary>
    public T Calc<T>(Func<T> anonymous, Func<AnonymousUserActor, T> anonymousUser, Func<RegisteredUserActor, T> registeredUser,
                     Func<ApplicationActor, T> application, Func<InternalClientActor, T> internalClient, Func<T> other) =>
        this switch
        {
            AnonymousActor => anonymous(),
            AnonymousUserActor a => anonymousUser(a),
            RegisteredUserActor r => registeredUser(r),
            ApplicationActor a => application(a),
            InternalClientActor i => internalClient(i),
            _ => other(),
        };
}

/// <summary>
/// The id is empty, so the global id ends with a colon, for example "d1:Anonymous:".
/// </summary>
public class AnonymousActor(UserDomain domain) : Actor(domain, ActorType.Anonymous, string.Empty);

public class AnonymousUserActor(UserDomain domain, string anonymousId, string? anonymousName, SignInToken? session)
    : Actor(domain, ActorType.AnonymousUser, anonymousId)
{
    public string? AnonymousName { get; } = anonymousName;
    public SignInToken? Session { get; } = session;
}

public class RegisteredUserActor(UserDomain domain, User entity, SignInToken? session) : Actor(domain, ActorType.RegisteredUser, entity.Id)
{
    public User Entity { get; } = entity;
    public SignInToken? Session { get; } = session;
    public override bool Disabled => Entity.Inactive();
}

public class ApplicationActor(UserDomain domain, DomainApplication entity) : Actor(domain, ActorType.Application, entity.Id)
{
    public DomainApplication Entity { get; } = entity;
    public override bool Disabled => Entity.IsRemoved || Entity.IsExpired();
}

/// <summary>
/// The id is the client type, so all clients of one type in a domain are the same actor.
/// </summary>
public class InternalClientActor(UserDomain domain, string clientType) : Actor(domain, ActorType.InternalClient, clientType);
