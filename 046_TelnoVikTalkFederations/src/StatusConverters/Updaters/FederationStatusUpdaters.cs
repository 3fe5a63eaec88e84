/*
 * Applies a typed status update to a Federation. The update is first checked against the
 * transition table and then written as a new status, a fresh StatusInfo and a cleared ErrorCode.
 * Subclasses can add a reason and copy extra fields through two virtual hooks, and the withdrawn
 * and terminated updaters use the defaults.
 */
using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.Helpers;
using TelnoVik.Talk.Federations.StatusConverters.Params;

namespace TelnoVik.Talk.Federations.StatusConverters.Updaters;

public abstract class SpecificFederationStatusUpdaterBase<T> : ISpecificFederationStatusUpdater<T> where T : FederationStatusUpdate
{
    protected SpecificFederationStatusUpdaterBase()
    {
    }

    public Federation Update(Federation federation,
                             FederationStatusUpdate statusUpdate)
    {
        // The cast throws InvalidCastException when the update's runtime type does not match T.
        return Update(federation, (T)statusUpdate);
    }

    public Federation Update(Federation federation, T statusUpdate)
    {
        // An invalid transition stops here before anything changes, so the federation stays as it
        // was.
        if (!FederationStatusConfig.IsCorrectStatusTransition(federation.Status, statusUpdate.TargetStatus))
            throw new BadRequestException(ErrorCodes.Federations.InvalidStatusError, "Новый статус не применим для текущего состояния");

        federation.Status = statusUpdate.TargetStatus;
        // StatusChangeReason is not set here, so it is always null after this updater runs.
        federation.StatusInfo = new FederationStatusInfo
            {
                UpdatedDate = DateTime.UtcNow,
                ChangedByCurrentDomain = statusUpdate.ChangedByCurrentDomain,
                ReasonDescription = GetReasonDescription(statusUpdate),
            };
        federation.ErrorCode = null;
        // The hook runs last, so an override sees the new status and StatusInfo already in place.
        federation = AppendFromStatus(federation, statusUpdate);
        return federation;
    }

    protected virtual string? GetReasonDescription(T statusParams)
    {
        return null;
    }

    protected virtual Federation AppendFromStatus(Federation federation, T statusUpdate) => federation;
}

public class WithdrawnStatusUpdater : SpecificFederationStatusUpdaterBase<WithdrawnFederationStatusUpdate>
{
}

public class TerminatedStatusUpdater : SpecificFederationStatusUpdaterBase<TerminatedFederationStatusUpdate>
{
}
