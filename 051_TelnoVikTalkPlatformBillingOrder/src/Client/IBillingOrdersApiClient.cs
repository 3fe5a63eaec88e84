/*
 * Declares the single operation offered by this module: fetching a bill by its identifier.
 */
using System;
using System.Threading.Tasks;

using TelnoVik.Talk.Platform.Billing.Orders.Models;

namespace TelnoVik.Talk.Platform.Billing.Orders.Client;

public interface IBillingOrdersApiClient
{
    Task<Bill> GetBillById(Guid billId);
}
