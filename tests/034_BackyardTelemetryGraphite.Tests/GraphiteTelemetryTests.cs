/*
 * Checks that GraphiteTelemetryModule sends a metric as StatsD datagrams over UDP to a loopback
 * listener, and that the Development environment gets NoOpTelemetryClient instead.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Telemetry.Graphite.Tests;

public class GraphiteTelemetryTests
{
    [Fact]
    public async Task Send_WritesStatsDDatagramsUnderTotalAndPerMachine()
    {
        // Binding to port 0 lets the OS pick a free port, which is read back from the socket's
        // local endpoint.
        using var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        var services = new ServiceCollection().AddLogging().ConfigureGraphite(c =>
        {
            c.Environment = HostingEnvironment.Production;
            c.GraphiteHost = "127.0.0.1";
            c.GraphitePort = ((IPEndPoint)listener.Client.LocalEndPoint!).Port;
            c.ProjectName = "Talk.Web";
            c.ServiceName = "Api";
        });
        new GraphiteTelemetryModule().ConfigureDependencies(services);
        using var provider = services.BuildServiceProvider();

        // The Counting type becomes the "|c" suffix after the value 1; the statusCode tag value
        // 200 is appended to the key, while httpMethod, built with false, is left out.
        provider.GetRequiredService<ITelemetryClient>().Send(new Metric
        {
            MetricPrefix = "HttpRequests", Key = "Handled.Count", Type = MetricType.Counting, Value = 1,
            Tags = [new MetricTag("statusCode", "200"), new MetricTag("httpMethod", "GET", false)]
        });

        // One datagram arrives per scope, Total and PerMachine with the machine name, and the
        // project name Talk.Web appears as Talk_Web; each read gives up after five seconds.
        var received = new[] { await Receive(listener), await Receive(listener) };
        Assert.Equal(
            new[] { "Total", $"PerMachine.{Environment.MachineName}" }
                .Select(scope => $"LANLEDOR.Backyard.Production.Talk_Web.Api.{scope}.HttpRequests.Handled.Count.200:1|c"),
            received);
    }

    [Fact]
    public void Development_GetsNoOpClient()
    {
        var services = new ServiceCollection().AddLogging().ConfigureGraphite(c => c.Environment = HostingEnvironment.Development);
        new GraphiteTelemetryModule().ConfigureDependencies(services);

        Assert.IsType<NoOpTelemetryClient>(services.BuildServiceProvider().GetRequiredService<ITelemetryClient>());
    }

    private static async Task<string> Receive(UdpClient listener)
    {
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(5));
        return Encoding.UTF8.GetString((await listener.ReceiveAsync(timeout.Token)).Buffer);
    }
}
