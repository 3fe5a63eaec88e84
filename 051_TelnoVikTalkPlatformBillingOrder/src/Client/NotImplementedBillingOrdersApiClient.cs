/*
 * Implements the bill client with a lookup that always throws NotImplementedException, the
 * alternative type handed to the module registration.
 */
using System;
using System.Threading.Tasks;

using TelnoVik.Talk.Platform.Billing.Orders.Models;

namespace TelnoVik.Talk.Platform.Billing.Orders.Client;

public class NotImplementedBillingOrdersApiClient : IBillingOrdersApiClient
{
    public Task<Bill> GetBillById(Guid billId)
    {
        throw new NotImplementedException();
    }
}
