/*
 * Checks whether a federation may be edited or deleted, and builds a public HTTPS address from a
 * bare domain address.
 */
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.Helpers;

namespace TelnoVik.Talk.Federations.Extensions;

public static class FederationExtensions
{
    public static bool CanDelete(this Federation federation)
    {
        // This needs both checks to pass, and the status must be Rejected, Withdrawn, Terminated
        // or New.
        if (CanChange(federation) && FederationStatusConfig.NotActiveStatuses.Contains(federation.Status))
            return true;

        return false;
    }

    public static bool CanChange(this Federation federation)
    {
        if (federation.Status == FederationStatus.New)
        {
            // A New federation is locked for 3 minutes after its last status update. If
            // StatusInfo.UpdatedDate is 12:00:00 UTC, CanChange stays false until just after
            // 12:03:00.
            var deleteDelay = TimeSpan.FromMinutes(3);
            return federation.StatusInfo.UpdatedDate.Add(deleteDelay) < DateTime.UtcNow;
        }

        return true;
    }

    public static string ToPublicAddress(this string federationDomainAddress)
    {
        ArgumentNullException.ThrowIfNull(federationDomainAddress, nameof(federationDomainAddress));

        const string httpSchema = "https://";
        return httpSchema + federationDomainAddress;
    }
}
