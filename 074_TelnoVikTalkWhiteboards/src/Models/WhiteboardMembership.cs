/*
 * Membership filter values; All is 0, so an unset value means All.
 */
namespace TelnoVik.Talk.Whiteboards.Models;

public enum WhiteboardMembership
{
    All             = 0,
    OwnedByUser     = 1,
    AvailableToUser = 2,
    Recent          = 3
}
