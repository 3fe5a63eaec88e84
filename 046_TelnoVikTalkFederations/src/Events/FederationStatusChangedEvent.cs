/*
 * Announces a federation status change by domain and key. IsForce is the only member that stays
 * settable after initialization.
 */
namespace TelnoVik.Talk.Federations.Events;

public record FederationStatusChangedEvent
{
    public string DomainId { get; init; } = null!;
    public string FederationKey { get; init; } = null!;

    public ChangedFederationStatus ChangedStatus { get; init; } = null!;

    public bool IsForce { get; set; }
}
