/*
 * Fills federation fields from an ActiveFederationStatusUpdate. FederationDomain and Domain are
 * copied only when supplied, so a null keeps the stored value. FederationDomainNeedsCalendarSync
 * is always overwritten, so false in the update clears it. The same instance is changed and
 * returned.
 */
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.StatusConverters.Params;

namespace TelnoVik.Talk.Federations.StatusConverters.Updaters
{
    public class ActiveStatusUpdater : SpecificFederationStatusUpdaterBase<ActiveFederationStatusUpdate>
    {
        protected override Federation AppendFromStatus(Federation federation, ActiveFederationStatusUpdate statusUpdate)
        {
            if (statusUpdate.FederationDomain != null)
            {
                federation.FederationDomain = statusUpdate.FederationDomain;
            }

            if (statusUpdate.Domain != null)
            {
                federation.Domain = statusUpdate.Domain;
            }

            federation.FederationDomainNeedsCalendarSync = statusUpdate.NeedsCalendarSync;

            return federation;
        }
    }
}
