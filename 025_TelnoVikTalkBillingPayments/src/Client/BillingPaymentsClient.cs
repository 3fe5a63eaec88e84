/*
 * Builds a recurrent-payments API client once from the configured portal API key, then uses it to
 * request a payment page link for an abonent.
 */
using System;
using System.Threading.Tasks;
using TelnoVik.Billy.Billing.PaymentsApi.Recurrents;
using TelnoVik.Billy.Billing.PaymentsApiClient;
using TelnoVik.Talk.KonturInfrastructure.Configuration;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Talk.Billing.Payments.Client;

/// <summary>
/// Клиент работающий через PaymentsApi.
/// </summary>
public class BillingPaymentsClient : IBillingPaymentsClient
{
    private readonly IRecurrentsPaymentsApiClient _recurrentsApiClient;

    public BillingPaymentsClient(
        PortalServiceConfiguration portalServiceConfiguration,
        ILog log)
    {
        // The Guid constructor throws if PortalApiKey is not a valid GUID string, so construction
        // fails before any request.
        var portalApiKey = new Guid(portalServiceConfiguration.PortalApiKey);
        _recurrentsApiClient = BillingPaymentsApiClientFactory.Instance.CreateForRecurrentsInternal(portalApiKey, log);
    }

    public async Task<string?> GetRecurrentPageLinkByAbonent(Guid abonentId)
    {
        var request = new RecurrentPageByAbonentRequest
        {
            AbonentId = abonentId,
        };
        var response = await _recurrentsApiClient.CreateRecurrentLinkByAbonentAsync(request);
        // A failed response yields null rather than an exception, so callers must handle a missing
        // link.
        return response.Success ? response.Value.PageUri : null;
    }
}
