/*
 * Turns access requests into API items, taking each requester from the given user dictionary.
 * Requests whose requester id is not in the dictionary are dropped, so the result can be shorter
 * than the input.
 */
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.Resources.Access;
using TelnoVik.Talk.Resources.Api;

namespace TelnoVik.Talk.Web.Extensions;

public static class ResourceExtensions
{
    public static IReadOnlyCollection<TalkResourceAccessRequest> TalkResourceAccessRequests(
        this IEnumerable<ResourceAccessRequest> accessRequests,
        Dictionary<string, User> users) =>
        accessRequests
            .Where(r => users.ContainsKey(r.RequesterUserId))
            .Select(r => new TalkResourceAccessRequest(
                        users[r.RequesterUserId].ToTalkUser(false, true),
                        r.RequestId,
                        r.ResourceKey))
            .ToArray();
}
