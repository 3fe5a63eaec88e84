/*
 * Pairs a user with the role they hold, kept as plain text.
 */
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Resources.Api;

public record TalkUserResourceRole(TalkUser User, string Role);
