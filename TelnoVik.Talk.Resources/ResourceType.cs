namespace TelnoVik.Talk.Resources;

public enum ResourceType
{
    None = 0,
    Conference = 1,
    Recording = 2,
    Note = 3,
    Whiteboard = 4,
    Topic = 5,
    MessengerRoom = 6,
    /// <summary>
    /// The whole workspace rather than one resource in it.
    /// </summary>
    Domain = 7,
}
