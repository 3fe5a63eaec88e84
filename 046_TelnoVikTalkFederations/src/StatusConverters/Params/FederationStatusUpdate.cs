/*
 * Parameter objects that describe a requested federation status change, one subclass for each
 * target status. Each subclass fixes TargetStatus, which the updater checks against
 * FederationStatusConfig, and the base sets ChangedByCurrentDomain only through its constructor.
 * Some subclasses also carry extra data, such as the domain information for either side, a
 * calendar-sync flag or a rejection reason, for a specific updater to apply.
 */
using TelnoVik.Talk.Federations.Entities;

namespace TelnoVik.Talk.Federations.StatusConverters.Params;

public abstract class FederationStatusUpdate
{
    /// <summary>
    /// The updater only moves a federation to this value if the transition table allows it from the
    /// current status.
    /// </summary>
    public abstract FederationStatus TargetStatus { get; }
    public bool ChangedByCurrentDomain { get; private set; }

    protected FederationStatusUpdate(bool changedByCurrentDomain)
    {
        ChangedByCurrentDomain = changedByCurrentDomain;
    }
}

public class ActiveFederationStatusUpdate : FederationStatusUpdate
{
    /// <summary>
    /// All arguments are optional, so a plain new ActiveFederationStatusUpdate() requests Active
    /// with no domain information and no calendar sync.
    /// </summary>
    public ActiveFederationStatusUpdate(FederationDomainInfo? federationDomain = null,
                                        FederationDomainInfo? domain = null,
                                        bool changedByCurrentDomain = false,
                                        bool needsCalendarSync = false)
        : base(changedByCurrentDomain)
    {
        FederationDomain = federationDomain;
        Domain = domain;
        NeedsCalendarSync = needsCalendarSync;
    }

    public override FederationStatus TargetStatus => FederationStatus.Active;

    /// <summary>
    /// This is kept apart from Domain so each side's information can be passed separately, and
    /// either one may be null.
    /// </summary>
    public FederationDomainInfo? FederationDomain { get; private set; }
    public FederationDomainInfo? Domain { get; private set; }
    public bool NeedsCalendarSync { get; private set; }
}

/// <summary>
/// Carries the same two domain-information fields as the Active update, but without the
/// calendar-sync flag.
/// </summary>
public class AwaitingConfirmationFederationStatusUpdate : FederationStatusUpdate
{
    public AwaitingConfirmationFederationStatusUpdate(FederationDomainInfo? federationDomain = null,
                                                      FederationDomainInfo? domain = null,
                                                      bool changedByCurrentDomain = false)
        : base(changedByCurrentDomain)
    {
        FederationDomain = federationDomain;
        Domain = domain;
    }

    public override FederationStatus TargetStatus => FederationStatus.AwaitingConfirmation;

    public FederationDomainInfo? Domain { get; private set; }
    public FederationDomainInfo? FederationDomain { get; private set; }
}

public class RejectedFederationStatusUpdate : FederationStatusUpdate
{
    public RejectedFederationStatusUpdate(string? reason = null, bool changedByCurrentDomain = false)
        : base(changedByCurrentDomain)
    {
        Reason = reason;
    }

    public override FederationStatus TargetStatus => FederationStatus.Rejected;

    /// <summary>
    /// The init accessor allows an object initializer to replace the value set by the constructor.
    /// </summary>
    public string? Reason { get; init; }
}

/// <summary>
/// Carries only the ChangedByCurrentDomain flag, because a termination needs no extra data.
/// </summary>
public class TerminatedFederationStatusUpdate : FederationStatusUpdate
{
    public TerminatedFederationStatusUpdate(bool changedByCurrentDomain = false)
        : base(changedByCurrentDomain)
    {
    }

    public override FederationStatus TargetStatus => FederationStatus.Terminated;
}

/// <summary>
/// Carries only the ChangedByCurrentDomain flag, like the terminated update.
/// </summary>
public class WithdrawnFederationStatusUpdate : FederationStatusUpdate
{
    public WithdrawnFederationStatusUpdate(bool changedByCurrentDomain = false)
        : base(changedByCurrentDomain)
    {
    }

    public override FederationStatus TargetStatus => FederationStatus.Withdrawn;
}
