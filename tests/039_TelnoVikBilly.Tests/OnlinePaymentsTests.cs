/*
 * Runs BillingStandInServer in process and drives the payments API client against it, using plain
 * HTTP calls under standin/ to set up bills and abonents. The tests check that a bill's session
 * moves from unpaid to paid, and that error responses reach a caller-supplied exception function.
 * They also check that a recurrents client made for a zone finds its address through a
 * service-discovery file under the cluster config root.
 */
using System.Net;
using System.Net.Http.Json;
using BillingStandIn;
using Microsoft.AspNetCore.Builder;
using TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments;
using TelnoVik.Billy.Billing.PaymentsApi.Recurrents;
using TelnoVik.Billy.Billing.PaymentsApiClient;
using Vostok.ClusterConfig.Client;

namespace TelnoVik.Billy.Tests;

public class OnlinePaymentsTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the server bind a free port; Urls then reports the bound address, and Url adds a
    /// slash so relative paths resolve under it.
    /// </summary>
    private readonly WebApplication standIn = BillingStandInServer.Start("http://127.0.0.1:0");
    private string Url => standIn.Urls.First() + "/";

    [Fact]
    public async Task Bill_payment_session_reads_unpaid_until_the_test_pays_the_bill()
    {
        using var http = new HttpClient { BaseAddress = new Uri(Url) };
        var billId = Guid.NewGuid();
        await http.PostAsJsonAsync("standin/bills", new { id = billId, payerId = Guid.NewGuid() });
        var client = BillingPaymentsApiClientFactory.Instance.Create(Url, Guid.NewGuid());

        // The session id equals the bill id, and EnsuredValue yields the value of the successful
        // result.
        var session = (await client.FindBillsPaymentSessionAsync(billId)).EnsuredValue;
        Assert.Equal(billId, session.SessionId);
        Assert.Equal(PaymentState.Unpaid, session.PaymentState);

        (await http.PostAsync($"standin/bills/{billId}/pay", null)).EnsureSuccessStatusCode();
        Assert.Equal(PaymentState.Paid, (await client.FindBillsPaymentSessionAsync(billId)).EnsuredValue.PaymentState);
    }

    [Fact]
    public async Task Error_response_is_mapped_by_the_callers_exception_function()
    {
        var billId = Guid.NewGuid();
        // The function receives the status code and the server's message; 404 and "Bill ... not
        // found" build the KeyNotFoundException that EnsuredValue throws.
        var client = BillingPaymentsApiClientFactory.Instance.Create(Url, Guid.NewGuid(), exceptionFunc: (code, message) => new KeyNotFoundException($"{(int)code} {message}"));

        var result = await client.FindBillsPaymentSessionAsync(billId);

        // The call itself does not throw: the result keeps the 404 until EnsuredValue is read.
        Assert.Equal(HttpStatusCode.NotFound, result.HttpStatusCode);
        Assert.Equal($"404 Bill {billId} not found", Assert.Throws<KeyNotFoundException>(() => result.EnsuredValue).Message);
    }

    [Fact]
    public async Task Recurrents_client_made_for_a_zone_is_routed_to_that_zone()
    {
        var zone = "zone-" + Guid.NewGuid().ToString("N");
        // A uniquely named zone folder under the cluster config root gets a file named after the
        // service, holding the server URL, and the client made for this zone resolves its address
        // from that file.
        var zoneFolder = Path.Combine(ClusterConfigClient.Default.Root, "service-discovery", zone);
        Directory.CreateDirectory(zoneFolder);
        try
        {
            File.WriteAllText(Path.Combine(zoneFolder, "Billy.Billing.PaymentsApi"), Url);
            using var http = new HttpClient { BaseAddress = new Uri(Url) };
            var abonentId = Guid.NewGuid();
            await http.PostAsJsonAsync("standin/abonents", new { id = abonentId, accountId = Guid.NewGuid(), type = "ul", name = "Abonent" });
            var client = BillingPaymentsApiClientFactory.Instance.CreateForRecurrentsInternal(Guid.NewGuid(), zone: zone);

            var link = (await client.CreateRecurrentLinkByAbonentAsync(new RecurrentPageByAbonentRequest { AbonentId = abonentId })).EnsuredValue;

            Assert.Equal($"{Url}payments/recurrent-page/{abonentId}", link.PageUri);
        }
        finally
        {
            // The zone folder is removed even when the test fails, so it does not stay in the
            // shared cluster config root.
            Directory.Delete(zoneFolder, true);
        }
    }

    /// <summary>
    /// Dispose is synchronous, so it blocks until the server has stopped.
    /// </summary>
    public void Dispose() => standIn.DisposeAsync().AsTask().Wait();
}
