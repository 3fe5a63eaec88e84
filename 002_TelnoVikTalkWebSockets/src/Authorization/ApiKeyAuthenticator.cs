/*
 * Authenticates a request by comparing the API key in its authenticate payload with the configured
 * key. On a match it returns user info built from that key plus the payload's anonymous secret and
 * name; otherwise it throws UnauthorizedAccessException.
 */
using System;
using System.Threading.Tasks;

using Microsoft.Extensions.Options;

using TelnoVik.Talk.WebSockets.Configuration;
using TelnoVik.Talk.WebSockets.Data;

namespace TelnoVik.Talk.WebSockets.Authorization;

public class ApiKeyAuthenticator : IWsAuthenticator
{
    private readonly IOptions<WebSocketsConfiguration> _webSocketsConfiguration;

    public ApiKeyAuthenticator(IOptions<WebSocketsConfiguration> webSocketsConfiguration)
    {
        _webSocketsConfiguration = webSocketsConfiguration;
    }

    public Task<WsUserInfo> Authenticate(WsRequest request)
    {
        var data = request.ReadData<WsAuthenticateRequestData>();
        // A null payload or a null or empty key throws here, before the configured key is read.
        if (string.IsNullOrEmpty(data?.ApiKey))
            throw new UnauthorizedAccessException("No API Key provided");
        
        // The string == comparison is ordinal and case-sensitive.
        if (data.ApiKey == _webSocketsConfiguration.Value.ApiKey)
        {
            return Task.FromResult(WsUserInfo.CreateForApiKey(data.ApiKey, data.AnonymousSecret, data.AnonymousName));
        }

        throw new UnauthorizedAccessException("Invalid API Key");
    }
}
