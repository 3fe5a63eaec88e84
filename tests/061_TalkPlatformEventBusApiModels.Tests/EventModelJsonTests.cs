/*
 * Checks that event bus models read wire JSON. A delivered event with a typed presence payload
 * maps every field, and a message missing a required field is rejected with JsonException.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Talk.Platform.EventBus.Api.Models;
using Talk.Platform.EventBus.Api.Models.Presence;

namespace Talk.Platform.EventBus.Api.Models.Tests;

public class EventModelJsonTests
{
    // The event bus wire: camelCase names and enum names (the 083 client reads "presenceStatus").
    private static readonly JsonSerializerOptions Wire = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase) }
    };

    [Fact]
    public void Delivered_presence_event_reads_with_typed_payload()
    {
        const string json = """
            {"subscriptionId":"s1","domainId":"d1","eventId":"e1","eventType":"presenceStatus",
             "eventTime":"2024-05-01T10:00:00Z","payload":{"status":"onMeeting","userId":"u1"}}
            """;

        // Web defaults read camelCase names, and the camelCase enum converter maps presenceStatus
        // and onMeeting to their enum members.
        var message = JsonSerializer.Deserialize<EventMessage<PresenceStatusEventPayload>>(json, Wire)!;

        Assert.Equal(("s1", "d1", "e1", EventType.PresenceStatus), (message.SubscriptionId, message.DomainId, message.EventId, message.EventType));
        Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc), message.EventTime);
        Assert.Equal((PresenceStatus.OnMeeting, "u1"), (message.Payload.Status, message.Payload.UserId));
    }

    [Theory]
    [InlineData(typeof(AckRequest), """{"subscriptionId":"s1"}""")]
    [InlineData(typeof(SubscribeRequest), """{"consumerId":"c1"}""")]
    [InlineData(typeof(EventMessage<JsonElement>), """{"subscriptionId":"s1","domainId":"d1","eventId":"e1","payload":{}}""")]
    public void Message_missing_a_required_field_is_refused(Type type, string json)
    {
        // The non-generic overload is used because the target type comes from the theory data.
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize(json, type, Wire));
    }
}
