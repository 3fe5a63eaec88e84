/*
 * Supplies the rejection's Reason as the reason description; no other step of the base updater is
 * overridden here.
 */
using TelnoVik.Talk.Federations.StatusConverters.Params;

namespace TelnoVik.Talk.Federations.StatusConverters.Updaters
{
    public class RejectedStatusUpdater : SpecificFederationStatusUpdaterBase<RejectedFederationStatusUpdate>
    {
        protected override string? GetReasonDescription(RejectedFederationStatusUpdate statusUpdate)
        {
            return statusUpdate.Reason;
        }
    }
}
