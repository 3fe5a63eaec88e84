namespace TelnoVik.Talk.Platform.Users.Domain;

/// <summary>
/// One connected session of a user on a server.
/// </summary>
public interface IServerMember
{
    string SessionId { get; }
    UserInfo User { get; }
    UserGeoInfo GeoInfo { get; }
    bool IsAlive { get; }
}

public class UserGeoInfo
{
    public string? Ip { get; set; }
    public string? City { get; set; }
    public string? Country { get; set; }
    public string? Region { get; set; }
}
