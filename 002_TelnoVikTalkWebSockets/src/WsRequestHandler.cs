/*
 * Base for request handlers that enforces rate limits before the subclass runs. Handle checks each
 * RateLimitAttribute on the concrete handler type and either returns a TooManyRequests error
 * response or calls HandleInternal.
 */
using System.Reflection;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Throttling;
using TelnoVik.Talk.WebSockets.Attributes;

namespace TelnoVik.Talk.WebSockets;

public abstract class WsRequestHandler(
    IThrottlingProvider throttlingProvider,
    ILogger<WsRequestHandler> logger) : IWsRequestHandler
{
    public async Task<WsResponse> Handle(WsRequest request)
    {
        if (await IsRateLimitReached(request))
        {
            return request.CreateErrorResponse("Too many requests", WsRequestErrorCodes.TooManyRequests);
        }

        return await HandleInternal(request);
    }

    protected abstract Task<WsResponse> HandleInternal(WsRequest request);

    private async Task<bool> IsRateLimitReached(WsRequest request)
    {
        // GetType() returns the runtime subclass, so the attributes are read from the concrete
        // handler rather than from this base.
        var rateLimitAttributes = GetType().GetCustomAttributes<RateLimitAttribute>();
        foreach (var rateLimitAttribute in rateLimitAttributes)
        {
            var definition = rateLimitAttribute.GetThrottlingDefinition(request);
            // A null definition means this attribute does not limit this request, so it is
            // skipped.
            if (definition == null)
                continue;

            using var rateLimitReport = await throttlingProvider.ThrottleAsync(definition);
            if (rateLimitReport.Status != ThrottlingStatus.Passed)
            {
                logger.LogWarning("Достигнут лимит запросов атрибута {rateLimitName} по причине {rejectionReason}", rateLimitAttribute.GetType().Name, rateLimitReport.RejectionReason);
                // The first rejection returns at once, so any attributes after it are not
                // throttled for this request.
                return true;
            }
        }

        return false;
    }
}
