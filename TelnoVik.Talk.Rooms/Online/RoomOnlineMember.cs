using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Rooms.Online;

/// <summary>
/// Someone present in a room right now, registered or anonymous.
/// </summary>
public record RoomOnlineMember(UserInfo User);
