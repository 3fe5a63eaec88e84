using System.Net.Http.Json;
using System.Text.Json;

using Talk.Platform.Client.Common.Requests;
using TelnoVik.Talk.Webhooks.Common.Events;

namespace TelnoVik.Talk.Webhooks.Services;

internal record WebhookEventRequest(WebhookEventBase Event, JsonSerializerOptions Options) : ITalkRequestBuilder
{
    public HttpContent Build() => JsonContent.Create(Event, options: Options);
}
