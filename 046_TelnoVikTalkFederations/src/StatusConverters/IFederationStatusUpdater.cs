/*
 * Declares one method that takes a federation and a status update and returns a Federation.
 */
using JetBrains.Annotations;
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.StatusConverters.Params;

namespace TelnoVik.Talk.Federations.StatusConverters
{
    [UsedImplicitly]
    public interface IFederationStatusUpdater
    {
        Federation Update(Federation federation, FederationStatusUpdate statusUpdate);
    }
}
