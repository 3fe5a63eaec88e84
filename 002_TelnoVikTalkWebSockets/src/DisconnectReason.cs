/*
 * Reasons for closing a connection; access denial is the only one.
 */
namespace TelnoVik.Talk.WebSockets;

public enum DisconnectReason
{
    AccessDenied
}
