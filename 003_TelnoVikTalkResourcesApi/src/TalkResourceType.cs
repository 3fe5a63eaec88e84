/*
 * Kinds of linkable resources; numbering starts at 1, so the default value 0 names no kind.
 */
namespace TelnoVik.Talk.Resources.Api;

public enum TalkResourceType
{
    Conference = 1,
    Recording = 2,
    Note = 3,
    Whiteboard = 4,
    Topic = 5,
    MessengerRoom = 6,
}
