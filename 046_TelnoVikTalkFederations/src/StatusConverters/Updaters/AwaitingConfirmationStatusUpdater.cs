/*
 * Copies Domain and FederationDomain from an AwaitingConfirmationFederationStatusUpdate when they
 * are not null, then changes and returns the same federation instance.
 */
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.StatusConverters.Params;

namespace TelnoVik.Talk.Federations.StatusConverters.Updaters
{
    public class AwaitingConfirmationStatusUpdater : SpecificFederationStatusUpdaterBase<AwaitingConfirmationFederationStatusUpdate>
    {
        protected override Federation AppendFromStatus(Federation federation, AwaitingConfirmationFederationStatusUpdate statusUpdate)
        {
            if (statusUpdate.Domain != null)
            {
                federation.Domain = statusUpdate.Domain;
            }

            if (statusUpdate.FederationDomain != null)
            {
                federation.FederationDomain = statusUpdate.FederationDomain;
            }

            // StartedDate is stamped only the first time, so a federation that reaches this
            // updater again keeps its original start time.
            if (!federation.StartedDate.HasValue)
            {
                federation.StartedDate = DateTime.UtcNow;
            }

            return federation;
        }
    }
}
