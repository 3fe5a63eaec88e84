/*
 * Implements the client contract by throwing NotImplementedException on every GetGood call.
 */
using TelnoVik.Talk.Platform.Billing.Provisioning.Models;

namespace TelnoVik.Talk.Platform.Billing.Provisioning.Client;

public class NotImplementedBillingProvisioningClient : IBillingProvisioningClient
{
    public Task<Good?> GetGood(Guid goodId)
    {
        throw new NotImplementedException();
    }
}
