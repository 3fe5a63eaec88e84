/*
 * Status change details carried inside FederationStatusChangedEvent. They mirror the fields that
 * the updaters write into StatusInfo.
 */
using TelnoVik.Talk.Federations.Entities;

namespace TelnoVik.Talk.Federations.Events;

public record ChangedFederationStatus
{
    public FederationStatus Status { get; init; }
    public FederationStatusChangeReason? StatusChangeReason { get; init; }
    public bool ChangedByCurrentDomain { get; init; }
}
