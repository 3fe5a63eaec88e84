/*
 * Describes who a request comes from: a user, a guest, an application, an internal client, a user
 * via personal access token, or an anonymous caller. All setters are private, so instances come
 * only from the static factories, and each factory sets the flags for its kind.
 */
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Web.Authorization;
using System.Diagnostics.CodeAnalysis;

namespace TelnoVik.Talk.Web.Context
{
    public class RequestInfo
    {
        /// <summary>
        /// Initialized to null!, so at runtime it is null for every kind except users and token
        /// users; check IsUser before reading it.
        /// </summary>
        public User User { get; private set; } = null!;
        public User? Guest { get; private set; }
        /// <summary>
        /// Guest is the only kind whose flag is derived from a property rather than set by a
        /// factory.
        /// </summary>
        [MemberNotNullWhen(true, nameof(Guest))]
        public bool IsGuest => Guest != null;
        public DomainApplication Application { get; private set; } = null!;
        [MemberNotNullWhen(true, nameof(Application))]
        public bool IsApplication { get; private set; }
        [MemberNotNullWhen(false, nameof(User))]
        public bool IsAnonymous { get; private set; }
        public string? AnonymousName { get; private set; }
        public string? AnonymousId { get; private set; }
        [MemberNotNullWhen(true, nameof(User))]
        public bool IsUser { get; private set; }
        public bool IsInternalClient { get; private set; }
        /// <summary>
        /// Both checks require IsInternalClient, so a non-internal request never matches whatever
        /// InternalClientType holds.
        /// </summary>
        public bool IsRootApiKey => IsInternalClient && InternalClientType == InternalClientType.Root;
        public bool IsStreamInternalClient => IsInternalClient && InternalClientType == InternalClientType.Stream;
        public InternalClientType InternalClientType { get; private set; }
        public bool IsPersonalAccessToken { get; private set; }
        public string? PersonalAccessTokenId { get; private set; }

        public static RequestInfo Create(User user)
        {
            return new RequestInfo { User = user, IsUser = true };
        }

        public static RequestInfo CreateAnonymous(string? anonymousId = null, string? anonymousName = null)
        {
            return new RequestInfo { IsAnonymous = true, AnonymousId = anonymousId, AnonymousName = anonymousName };
        }

        public static RequestInfo CreateGuest(User guest)
        {
            // A guest counts as anonymous, not as a user, so IsUser stays false; the guest's Key
            // and formatted name become the anonymous id and name.
            return new RequestInfo { IsAnonymous = true, AnonymousId = guest.Key, AnonymousName = guest.GetSurnameFirstName(), Guest = guest };
        }

        public static RequestInfo Create(DomainApplication application)
        {
            // Sets only IsApplication, leaving IsUser and IsAnonymous both false.
            return new RequestInfo { Application = application, IsApplication = true };
        }

        public static RequestInfo CreateInternalClient(InternalClientType type)
        {
            // Internal clients are also marked anonymous, with no user or anonymous details.
            return new RequestInfo
            {
                IsAnonymous = true,
                IsInternalClient = true,
                InternalClientType = type,
            };
        }

        public static RequestInfo CreateForPersonalAccessToken(User user, PersonalAccessToken pat)
        {
            // Same flags as a user request plus the token id, so code that checks IsUser treats
            // both alike.
            return new RequestInfo
            {
                User = user,
                IsUser = true,
                IsPersonalAccessToken = true,
                PersonalAccessTokenId = pat.Id,
            };
        }
    }
}
