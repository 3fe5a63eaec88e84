/*
 * Payload types for authentication, connection, device type and anonymous name change messages.
 */
using System;

namespace TelnoVik.Talk.WebSockets.Data;

public class WsAuthenticateRequestData
{
    public string AnonymousName { get; set; }

    /// <summary>
    /// Still read by the JWT authenticator, but only when no AnonymousSecret is sent.
    /// </summary>
    [Obsolete("следует использовать AnonymousSecret")]
    public string AnonymousId { get; set; }

    public string AnonymousSecret { get; set; }
    public string Token { get; set; }
    public string SignInToken { get; set; }
    public string DomainOrigin { get; set; }
    public string ApiKey { get; set; }
}

public class WsAuthenticateResponseData
{
    /// <summary>
    /// The required modifier makes every object initializer set SessionId.
    /// </summary>
    public required string SessionId { get; set; }
    public string AnonymousId { get; set; }
}

public class WsSetDeviceTypeRequest
{
    public string DeviceType { get; set; }
}

public class WsChangeAnonymousNameRequest
{
    public string NewName { get; set; }
}

public class WsConnectRequest
{
    public string ClientId { get; set; }
    public string ClientType { get; set; }
    public int? ApiVersion { get; set; }
    public string WebAppVersion { get; set; }
}
