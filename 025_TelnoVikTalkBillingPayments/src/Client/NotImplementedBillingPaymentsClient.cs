using System;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Billing.Payments.Client;

/// <summary>
/// Заглушка для on-prem версии, которая никогда не должна исполняться.
/// </summary>
public class NotImplementedBillingPaymentsClient : IBillingPaymentsClient
{
    /// <summary>
    /// Only registered for on-prem installations; any call throws, so callers there must never
    /// reach this path.
    /// </summary>
    public Task<string?> GetRecurrentPageLinkByAbonent(Guid abonentId)
    {
        throw new NotImplementedException();
    }
}
