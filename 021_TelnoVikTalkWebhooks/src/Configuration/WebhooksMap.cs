/*
 * Maps webhooks to the MongoDB collection named webhooks and marks the core fields as required.
 * The subscribed event types are stored as an array of enum names rather than numbers, so stored
 * documents do not depend on enum ordering.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Webhooks.Common.Events;
using TelnoVik.Talk.Webhooks.Models;

namespace TelnoVik.Talk.Webhooks.Configuration;

internal class WebhooksMap : MongoClassMap<Webhook>
{
    public WebhooksMap()
    {
        ToCollection("webhooks");
        MapProperty(x => x.Id).SetIsRequired(true);
        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.Title).SetIsRequired(true);
        MapProperty(x => x.EventTypes).SetIsRequired(true);
        MapProperty(x => x.Url).SetIsRequired(true);
        MapProperty(x => x.Created).SetIsRequired(true);

        // On read the set is rebuilt as a HashSet, and each item is written as its name through an
        // enum serializer set to BsonType.String.
        var serializer =
            new EnumerableInterfaceImplementerSerializer<HashSet<WebhookEventType>, WebhookEventType>()
                .WithItemSerializer(new EnumSerializer<WebhookEventType>(BsonType.String));

        MapMember(x => x.EventTypes)
            .SetSerializer(serializer);
    }
}
