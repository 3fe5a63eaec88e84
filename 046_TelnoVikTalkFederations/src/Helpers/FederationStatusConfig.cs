/*
 * Defines which federation status transitions are allowed, and groups statuses into named sets
 * used for checks and queries elsewhere.
 */
using TelnoVik.Talk.Federations.Entities;

namespace TelnoVik.Talk.Federations.Helpers;

public static class FederationStatusConfig
{
    /// <summary>
    /// The keys are target statuses and each value lists the current statuses allowed to move into
    /// that target. New is never a key, so no transition leads into New.
    /// </summary>
    private static readonly IReadOnlyDictionary<FederationStatus, FederationStatus[]> CorrectTransitions = new Dictionary<FederationStatus, FederationStatus[]>
        {
            {FederationStatus.Active, [FederationStatus.AwaitingConfirmation, FederationStatus.Suspended]},
            {FederationStatus.AwaitingConfirmation, [FederationStatus.New]},
            {FederationStatus.Rejected, [FederationStatus.AwaitingConfirmation]},
            {FederationStatus.Suspended, [FederationStatus.Active]},
            {FederationStatus.Terminated, [FederationStatus.Suspended, FederationStatus.Active]},
            {FederationStatus.Withdrawn, [FederationStatus.AwaitingConfirmation]}
        };

    public static readonly IReadOnlyCollection<FederationStatus> DynamicStatues =
        new[]
            {
                FederationStatus.Active,
                FederationStatus.Suspended
            };

    public static readonly IReadOnlyCollection<FederationStatus> FinishedStatuses =
        new[]
            {
                FederationStatus.Rejected,
                FederationStatus.Withdrawn,
                FederationStatus.Terminated
            };

    /// <summary>
    /// This is Rejected, Withdrawn and Terminated with New added, which is the set that CanDelete
    /// accepts.
    /// </summary>
    public static readonly IReadOnlyCollection<FederationStatus> NotActiveStatuses =
        FinishedStatuses
            .Concat(new[] {FederationStatus.New})
            .ToArray();

    /// <summary>
    /// This set includes New, unlike ActiveStatuses, which holds only AwaitingConfirmation, Active
    /// and Suspended.
    /// </summary>
    public static readonly FederationStatus[] SyncStatuses =
        [
            FederationStatus.New,
            FederationStatus.AwaitingConfirmation,
            FederationStatus.Active,
            FederationStatus.Suspended
        ];

    public static readonly FederationStatus[] ActiveStatuses =
        [
            FederationStatus.AwaitingConfirmation,
            FederationStatus.Active,
            FederationStatus.Suspended
        ];

    public static bool IsDynamicStatus(FederationStatus status)
    {
        return DynamicStatues.Contains(status);
    }

    public static bool IsCorrectStatusTransition(FederationStatus currentStatus, FederationStatus targetStatus)
    {
        // The lookup is by target status. Moving from Suspended to Active returns true, and moving
        // from Active to Active returns false because Active is not in its own list. An unknown
        // target also gives false.
        if (CorrectTransitions.TryGetValue(targetStatus, out var statuses) && statuses.Contains(currentStatus))
            return true;

        return false;
    }
}
