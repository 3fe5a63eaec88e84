/*
 * Describes a stored webhook subscription: its target URL, subscribed event types, optional custom
 * headers and activation state. Create builds a new, inactive webhook with fresh GUID strings for
 * its id and its activation key. GetSendingEventTypes ties delivery to activation.
 */
using Backyard.Data;

using Talk.Platform.Common;
using TelnoVik.Talk.MongoDb.Extensions.Entities;
using TelnoVik.Talk.Webhooks.Common.Events;

namespace TelnoVik.Talk.Webhooks.Models;

public class Webhook : IHasPrimaryKey<string>, IDomainEntity
{
    public required string Id { get; init; }
    public required string DomainId { get; init; }
    public required string Title { get; init; }
    public bool Activated { get; set; }
    public required string ActivationKey { get; set; }
    public required HashSet<WebhookEventType> EventTypes { get; init; }
    public required string Url { get; init; }
    public Dictionary<string, string>? CustomHeaders { get; set; }
    public bool IgnoreSslCertificateErrors { get; init; }
    public Owner? CreatedBy { get; init; }
    public required DateTime Created { get; init; }

    /// <summary>
    /// Duplicate event types collapse when they are copied into the set, header values are kept as
    /// passed, and Created is stamped in UTC.
    /// </summary>
    public static Webhook Create(string domainId,
                                 string title,
                                 IEnumerable<WebhookEventType> eventTypes,
                                 string url,
                                 Dictionary<string, string>? customHeaders,
                                 Owner createdBy)
    {
        return new()
            {
                Id = Guid.NewGuid().ToString(),
                DomainId = domainId,
                Title = title,
                ActivationKey = Guid.NewGuid().ToString(),
                EventTypes = eventTypes.ToHashSet(),
                Url = url,
                CustomHeaders = customHeaders,
                CreatedBy = createdBy,
                Created = DateTime.UtcNow
            };
    }

    /// <summary>
    /// An inactive webhook reports an empty set, so callers that match on event type find nothing
    /// until it is activated.
    /// </summary>
    public HashSet<WebhookEventType> GetSendingEventTypes()
    {
        return Activated ? EventTypes : [];
    }
}
