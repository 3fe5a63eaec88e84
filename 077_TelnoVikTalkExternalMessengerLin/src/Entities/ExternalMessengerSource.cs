/*
 * A link's owner: a source kind plus a key unique within that kind.
 */
namespace TelnoVik.Talk.ExternalMessengerLinks.Entities;

public record ExternalMessengerSource(ExternalMessengerSourceType Type, string Key)
{
    public static ExternalMessengerSource ForWhiteboard(string whiteboardKey) => new(ExternalMessengerSourceType.Whiteboard, whiteboardKey);
}
