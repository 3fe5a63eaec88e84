/*
 * Pairs an id with the user reference it belongs to.
 */
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Polls.Api.Models;

public class TalkVote
{
    public string      Id   { get; set; }
    public TalkUserRef User { get; set; }
}
