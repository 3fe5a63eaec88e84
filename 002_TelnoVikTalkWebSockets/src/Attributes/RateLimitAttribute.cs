/*
 * Base attribute that turns a request into a throttling definition. A subclass supplies the key,
 * and a null key means no limit applies. The limit is AllowedRequestsAmount per window, and the
 * window defaults to one second.
 */
using System;

using TelnoVik.Talk.Throttling;

namespace TelnoVik.Talk.WebSockets.Attributes;

public abstract class RateLimitAttribute : Attribute
{
    protected abstract string GetThrottlingKey(WsRequest request);

    public int AllowedRequestsAmount { get; set; }
    public int TimeIntervalInSeconds { get; set; } = 1;
    public bool IsCountByAction { get; set; }

    public ThrottlingDefinition GetThrottlingDefinition(WsRequest request)
    {
        var throttlingKey = GetThrottlingKey(request);
        if (throttlingKey == null)
            return null;

        // Splits the counter per action, so key "s1" with action "chat_send" becomes
        // "s1_chat_send".
        if (IsCountByAction)
            throttlingKey += $"_{request.Action}";

        return ThrottlingBuilder.Create(throttlingKey)
                                .AddRateLimit(AllowedRequestsAmount, TimeSpan.FromSeconds(TimeIntervalInSeconds));
    }
}
