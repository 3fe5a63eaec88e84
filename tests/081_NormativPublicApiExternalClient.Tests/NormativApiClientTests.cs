/*
 * Checks how the production calendar client builds requests and reads replies, using an
 * HttpListener on a free loopback port. The constructor starts ServeAsync in the background. Each
 * test sets reply first and then calls the client; ServeAsync answers every request with that code
 * and body and queues the request, so the test can inspect its path, query and headers afterwards.
 * xUnit creates a fresh instance, listener and queue per test, and Dispose closes the listener,
 * which ends the serving loop.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Normativ.PublicApi.Client.Core;
using Normativ.PublicApi.Client.Core.ProductionCalendarModel;
using Normativ.PublicApi.ExternalClient;
using Vostok.Clusterclient.Core.Model;
using Vostok.Logging.Abstractions;
using Xunit;

namespace Normativ.PublicApi.ExternalClient.Tests;

/// <summary>The client reads the production calendar from a local HttpListener standing in for Normativ.API.</summary>
public sealed class NormativApiClientTests : IDisposable
{
    private readonly HttpListener listener = new();
    private readonly ConcurrentQueue<HttpListenerRequest> requests = new();
    private readonly NormativApiClient client;
    /// <summary>
    /// ServeAsync reads this for every request, so each test sets it before calling the client.
    /// </summary>
    private (int Code, string Body) reply;

    public NormativApiClientTests()
    {
        var port = FreePort();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        // The serving loop is not awaited; it runs until the listener stops listening.
        _ = Task.Run(ServeAsync);
        client = new NormativApiClient(new SilentLog(), new NormativApiClientSettings
        {
            Url = $"http://127.0.0.1:{port}/",
            ApiKeyProvider = () => "test-key",
        });
    }

    [Fact]
    public async Task GetDays_ReadsTheCalendarOfThePeriod()
    {
        // The attribute strings arrive in mixed case, one with a colon suffix. The assertions
        // expect the first day to count as a holiday and the second not as a day off.
        reply = (200, """[{"Date":"2024-01-01","Attributes":["Holiday","dayoff"]},{"Date":"2024-01-09","Attributes":["workday:yes"]}]""");

        // The period's end carries a time of day, yet the query is expected to send only its date
        // part as dateTo.
        var result = await client.ProductionCalendar.GetDays(new Period(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31, 18, 0, 0)));

        Assert.False(result.HasError);
        var days = result.ValueOrDefault()!.ToArray();
        Assert.Equal(new DateTime(2024, 1, 1), days[0].Date);
        Assert.True(days[0].Is(DayAttribute.Holiday));
        Assert.True(days[1].IsNot(DayAttribute.DayOff));
        // TryDequeue takes the one request this test caused from this instance's own queue.
        Assert.True(requests.TryDequeue(out var request));
        Assert.Equal("/prodcalendar/days", request.Url!.AbsolutePath);
        Assert.Equal("2024-01-01", request.QueryString["dateFrom"]);
        Assert.Equal("2024-12-31", request.QueryString["dateTo"]);
        // The key from ApiKeyProvider is expected in a request header.
        Assert.Equal("test-key", request.Headers["X-Kontur-ApiKey"]);
    }

    [Fact]
    public async Task GetWorkingDaysCount_ReadsABareNumber()
    {
        // The body is a bare JSON number rather than an object, and the client still yields 22.
        reply = (200, "22");

        var result = await client.ProductionCalendar.GetWorkingDaysCount(new Period(new DateTime(2024, 2, 1), new DateTime(2024, 2, 29)));

        Assert.Equal(22, result.ValueOrDefault()!.Value);
        Assert.True(requests.TryDequeue(out var request));
        Assert.Equal("/prodcalendar/workingTime/days", request.Url!.AbsolutePath);
    }

    [Fact]
    public async Task GetDays_TurnsAnErrorReplyIntoAnError()
    {
        // A 400 reply whose body has a Message field becomes an error result rather than an
        // exception. The result carries BadRequest as its code and the field's text as its
        // message.
        reply = (400, """{"Message":"dateFrom is after dateTo"}""");

        var result = await client.ProductionCalendar.GetDays(new Period(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31)));

        Assert.True(result.HasError);
        var (code, _, message) = result.ErrorOrDefault()!;
        Assert.Equal(ResponseCode.BadRequest, code);
        Assert.Equal("dateFrom is after dateTo", message);
    }

    public void Dispose() => listener.Close();

    private async Task ServeAsync()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                // GetContextAsync fails once Dispose closes the listener. The filter swallows only
                // that case, so a failure while the listener is still running is rethrown and ends
                // the task.
                context = await listener.GetContextAsync();
            }
            catch (Exception) when (!listener.IsListening)
            {
                return;
            }

            // Requests are answered inline one at a time, and Close sends the finished response.
            requests.Enqueue(context.Request);
            var body = Encoding.UTF8.GetBytes(reply.Body);
            context.Response.StatusCode = reply.Code;
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(body);
            context.Response.Close();
        }
    }

    private static int FreePort()
    {
        // Binding to port 0 lets the OS pick a free loopback port, which is read back and released
        // when the socket is disposed.
        using var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        return ((IPEndPoint) socket.LocalEndpoint).Port;
    }
}
