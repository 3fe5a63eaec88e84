/*
 * Block-state filter values; All is 0, so an unset value means All.
 */
namespace TelnoVik.Talk.Whiteboards.Models;

public enum WhiteboardBlockState
{
    All       = 0,
    Active    = 1,
    Blocked   = 2
}
