/*
 * Wraps the external orders API client: the constructor builds it once from the portal API key,
 * and GetBillById fetches a bill through it and maps it to the local Bill.
 */
using System;
using System.Threading.Tasks;

using Vostok.Logging.Abstractions;

using TelnoVik.Talk.KonturInfrastructure.Configuration;
using TelnoVik.Talk.Platform.Billing.Orders.Models;

using IOrdersApiClient = TelnoVik.Billy.OrdersApi.Client.IBillingOrdersApiClient;

namespace TelnoVik.Talk.Platform.Billing.Orders.Client;

public class BillingOrdersApiClient : IBillingOrdersApiClient
{
    public BillingOrdersApiClient(PortalServiceConfiguration portalServiceConfiguration, ILog log)
    {
        // new Guid throws FormatException when PortalApiKey is not a valid GUID string.
        var orderApiKey = new Guid(portalServiceConfiguration.PortalApiKey);
        _ordersApiClient = TelnoVik.Billy.OrdersApi.Client.BillingOrdersApiClientFactory.SingularInstance.Create(orderApiKey, log);
    }

    public async Task<Bill> GetBillById(Guid billId)
    {
        var billDto = (await _ordersApiClient.Bill.GetBillByIdAsync(billId)).EnsuredValue;
        // Only Id and PayerId are copied from the returned DTO.
        return new Bill(billDto.Id, billDto.PayerId);
    }

    private readonly IOrdersApiClient _ordersApiClient;
}
