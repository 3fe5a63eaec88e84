/*
 * Contract for events that expose a session id and an IP address as strings.
 */
using DlpEventType = TelnoVik.Talk.Dlp.Common.Models.DlpEventType;

namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public interface ISessionIpEvent
{
    string SessionId { get; }
    string IpAddress { get; }
}
