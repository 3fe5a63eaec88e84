/*
 * Implements IBillingAbonentsClient with every method throwing NotImplementedException directly,
 * so callers get the exception at the call rather than on await. The module offers this class to
 * RegisterOptOnPremSingleton as the alternative client.
 */
using System;
using System.Threading.Tasks;
using TelnoVik.Talk.Platform.Billing.Abonents.Models;

namespace TelnoVik.Talk.Platform.Billing.Abonents.Client;

public class NotImplementedBillingAbonentsClient : IBillingAbonentsClient
{
    public Task<bool?> IsCorp(Guid billingAccountId)
    {
        throw new NotImplementedException();
    }

    public Task<Guid?> GetAbonentId(Guid billingAccountId)
    {
        throw new NotImplementedException();
    }

    public Task<Abonent> GetAbonentById(Guid abonentId)
    {
        throw new NotImplementedException();
    }
}
