/*
 * Immutable positional record that pairs the requesting user with a request id and the key of the
 * requested resource.
 */
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Resources.Api;

public record TalkResourceAccessRequest(TalkUser Requester, string RequestId, string ResourceKey);
