/*
 * Holds the source status, the target status and the StatusInfo for a forced status change.
 */
using TelnoVik.Talk.Federations.Entities;

namespace TelnoVik.Talk.Federations.StatusConverters.Params;

public class FederationForceStatusUpdate
{
    public FederationStatus FromStatus { get; set; }
    public FederationStatus ToStatus { get; set; }

    public FederationStatusInfo StatusInfo { get; set; }
}
