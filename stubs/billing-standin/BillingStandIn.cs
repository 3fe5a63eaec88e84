// Stand-in for the billing services that 025, 016, 051 and 084 call: payments (recurrent page link, online payment
// session of a bill), provisioning goods, orders (bill by id) and abonents (search by account, abonent by id, marks).
// Data lives in memory and comes only through the /standin/* calls. Every bill is unpaid; only
// POST /standin/bills/{id}/pay (a test's own call) marks it paid. Billing routes need the x-Auth-CustomToken header.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace BillingStandIn;

public record StandInAbonent(Guid Id, Guid AccountId, string Type, string? NaturalId, string Name, string[]? Marks);

public record StandInBill(Guid Id, Guid PayerId);

public record StandInGood(Guid Id, Guid BillId);

public static class BillingStandInServer
{
    public static async Task Main(string[] args) =>
        await Start(Environment.GetEnvironmentVariable("BILLING_STANDIN_URL") ?? "http://127.0.0.1:18120").WaitForShutdownAsync();

    /// <summary>Starts listening on the given url (port 0 picks a free one); the bound address is in <c>Urls</c>.</summary>
    public static WebApplication Start(string url)
    {
        var abonents = new ConcurrentDictionary<Guid, StandInAbonent>();
        var bills = new ConcurrentDictionary<Guid, StandInBill>();
        var paidBills = new ConcurrentDictionary<Guid, bool>();
        var goods = new ConcurrentDictionary<Guid, StandInGood>();

        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(url);
        var app = builder.Build();

        app.MapPost("/standin/abonents", (StandInAbonent abonent) => abonents[abonent.Id] = abonent);
        app.MapPost("/standin/bills", (StandInBill bill) => bills[bill.Id] = bill);
        app.MapPost("/standin/bills/{id:guid}/pay", (Guid id) => bills.ContainsKey(id) ? Results.Ok(paidBills[id] = true) : NotFound($"Bill {id} not found"));
        app.MapPost("/standin/goods", (StandInGood good) => goods[good.Id] = good);

        var billing = app.MapGroup("").AddEndpointFilter(async (context, next) =>
            string.IsNullOrEmpty(context.HttpContext.Request.Headers["x-Auth-CustomToken"])
                ? Results.Text("No x-Auth-CustomToken header", statusCode: 401)
                : await next(context));

        billing.MapPost("/payments/recurrents/v0/recurrent-page-by-abonent", (JsonObject request, HttpRequest http) =>
            Guid.TryParse((string?)request["abonent-id"], out var abonentId) && abonents.ContainsKey(abonentId)
                ? Results.Json(new JsonObject { ["recurrent-page-uri"] = $"{http.Scheme}://{http.Host}/payments/recurrent-page/{abonentId}" })
                : NotFound($"Abonent {(string?)request["abonent-id"]} not found"));
        billing.MapGet("/onlinepayments/sessions/bill/{billId:guid}", (Guid billId, HttpRequest http) =>
        {
            if (!bills.ContainsKey(billId))
                return NotFound($"Bill {billId} not found");
            var paid = paidBills.ContainsKey(billId);
            return Results.Json(new JsonObject
            {
                ["session-id"] = billId,
                ["url"] = $"{http.Scheme}://{http.Host}/onlinepayments/pay/{billId}",
                ["payment-state"] = paid ? 3 : 2,
                ["payment-state-desc"] = paid ? "paid" : "unpaid",
            });
        });
        billing.MapGet("/provisioning/goods/{id:guid}", (Guid id) => goods.TryGetValue(id, out var good) ? Results.Json(good) : NotFound($"Good {id} not found"));
        billing.MapGet("/orders/v1/bills/{id:guid}", (Guid id) =>
            bills.TryGetValue(id, out var bill) ? Results.Json(new { bill.Id, bill.PayerId, Paid = paidBills.ContainsKey(id) }) : NotFound($"Bill {id} not found"));
        billing.MapPost("/abonents/v1/search", (JsonObject form) =>
            Results.Json(abonents.Values.Where(a => a.AccountId.ToString() == (string?)form["accountId"]).Select(a => new { a.Id, a.Name }).ToArray()));
        billing.MapGet("/abonents/v2/abonents/{id:guid}", (Guid id) =>
            abonents.TryGetValue(id, out var a) ? Results.Json(new { AbonentId = a.Id, a.Type, a.NaturalId, a.Name }) : NotFound($"Abonent {id} not found"));
        billing.MapGet("/abonents/v2/abonents/{id:guid}/marks", (Guid id) =>
            abonents.TryGetValue(id, out var a) ? Results.Json(a.Marks ?? []) : NotFound($"Abonent {id} not found"));

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    private static IResult NotFound(string message) => Results.Text(message, statusCode: 404);
}
