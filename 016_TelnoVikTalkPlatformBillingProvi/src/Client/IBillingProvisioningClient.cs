/*
 * Contract for looking up a billing good by its identifier.
 */
using TelnoVik.Talk.Platform.Billing.Provisioning.Models;

namespace TelnoVik.Talk.Platform.Billing.Provisioning.Client;

public interface IBillingProvisioningClient
{
    Task<Good?> GetGood(Guid goodId);
}
