/*
 * Declares a non-generic status updater and a generic one that inherits it and adds an overload
 * for one update subtype. Because T is contravariant, an updater for a base update type also fits
 * where a more derived T is expected.
 */
using JetBrains.Annotations;
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.StatusConverters.Params;

namespace TelnoVik.Talk.Federations.StatusConverters
{
    [UsedImplicitly]
    public interface ISpecificFederationStatusUpdater
    {
        Federation Update(Federation federation, FederationStatusUpdate statusUpdate);
    }

    [UsedImplicitly]
    public interface ISpecificFederationStatusUpdater<in T> :ISpecificFederationStatusUpdater where T: FederationStatusUpdate
    {
        Federation Update(Federation federation, T statusUpdate);
    }
}
