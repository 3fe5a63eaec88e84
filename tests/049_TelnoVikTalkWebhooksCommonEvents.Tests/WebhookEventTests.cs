/*
 * Checks the polymorphic JSON form of webhook events under System.Text.Json. An event serialized
 * through its base type starts with a $type discriminator and deserializes back into its subclass.
 * For each listed type, the discriminator equals the EventType name, while EventType itself is
 * written as a number.
 */
using System.Text.Json;
using TelnoVik.Talk.Webhooks.Common.Events;

namespace TelnoVik.Talk.Webhooks.Common.Events.Tests;

public class WebhookEventTests
{
    [Fact]
    public void Event_sent_as_base_type_comes_back_as_its_subclass()
    {
        WebhookEventBase sent = new RecordingCompletedWebhookEvent { DomainId = "d1", RecordingKey = "rec1" };

        var json = JsonSerializer.Serialize(sent);
        var read = Assert.IsType<RecordingCompletedWebhookEvent>(JsonSerializer.Deserialize<WebhookEventBase>(json));

        Assert.StartsWith("{\"$type\":\"RecordingCompleted\"", json);
        Assert.Equal(("d1", "rec1"), (read.DomainId, read.RecordingKey));
    }

    [Theory]
    [InlineData(typeof(RecordingCompletedWebhookEvent))]
    [InlineData(typeof(TranscriptionReadyWebhookEvent))]
    [InlineData(typeof(UserConnectedToRoomWebhookEvent))]
    [InlineData(typeof(UserDisconnectedFromRoomWebhookEvent))]
    [InlineData(typeof(ConferencesStartedWebhookEvent))]
    [InlineData(typeof(ConferencesFinishedWebhookEvent))]
    public void Discriminator_names_the_event_type(Type type)
    {
        // Each listed type needs a public parameterless constructor for Activator.
        var ev = (WebhookEventBase)Activator.CreateInstance(type)!;

        using var doc = JsonDocument.Parse(JsonSerializer.Serialize(ev));

        Assert.Equal(ev.EventType.ToString(), doc.RootElement.GetProperty("$type").GetString());
        Assert.Equal((int)ev.EventType, doc.RootElement.GetProperty("EventType").GetInt32());
    }
}
