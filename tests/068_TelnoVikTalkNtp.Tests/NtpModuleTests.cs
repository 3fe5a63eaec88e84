/*
 * Runs the NTP module's hosted sync job against a local UDP server started through NodeStandIn, or
 * against a free port where nothing answers. StartModule registers an ErrorCollector logger
 * provider and an NtpConfiguration with a short timeout, configures the module, and starts every
 * hosted service by hand. WaitUntil then polls either the INtpInfoMonitor or the collected errors.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Ntp;
using TelnoVik.Talk.Ntp.Configuration;
using TelnoVik.Talk.Tests.Shared;

namespace TelnoVik.Talk.Ntp.Tests;

/// <summary>The module's sync job queries the NTP stand-in (stubs/ntp-standin, started here with node) on loopback.</summary>
public sealed class NtpModuleTests : IDisposable
{
    private readonly ConcurrentQueue<string> errors = new();
    private NodeStandIn? standin;

    [Fact]
    public async Task SyncJob_PublishesTheOffsetFromTheNtpServer()
    {
        standin = await NodeStandIn.Start("ntp-standin", udp: true);
        await using var services = await StartModule(standin.Port);
        var monitor = services.GetRequiredService<INtpInfoMonitor>();

        // WaitUntil polls up to 100 times, 50 ms apart, so the job has about five seconds to
        // complete a sync.
        await WaitUntil(() => monitor.Get().IsSynchronized);

        var info = monitor.Get();
        Assert.True(info.CorrectionOffset.Duration() < TimeSpan.FromSeconds(1));
        Assert.True(DateTime.UtcNow - info.LastSyncDate < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public async Task SyncJob_KeepsTheDefaultWhenTheServerDoesNotAnswer()
    {
        // Nothing listens on this port, so each request runs into the 500 ms timeout. The test
        // expects the job to log an error and leave the default info in place.
        await using var services = await StartModule(NodeStandIn.FreeUdpPort());
        var monitor = services.GetRequiredService<INtpInfoMonitor>();

        await WaitUntil(() => !errors.IsEmpty);

        Assert.Equal(NtpInfo.Default, monitor.Get());
    }

    private async Task<ServiceProvider> StartModule(int port)
    {
        var dependencies = new ServiceCollection();
        dependencies.AddLogging(builder => builder.AddProvider(new ErrorCollector(errors)));
        dependencies.AddSingleton(new NtpConfiguration {Host = "127.0.0.1", Port = port, RequestTimeout = TimeSpan.FromMilliseconds(500)});
        new NtpModule().ConfigureDependencies(dependencies);
        var services = dependencies.BuildServiceProvider();
        foreach (var hostedService in services.GetServices<IHostedService>())
            await hostedService.StartAsync(CancellationToken.None);
        return services;
    }

    private static async Task WaitUntil(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
            await Task.Delay(50);
        // The condition is checked once more after the loop, so a condition that never held fails
        // the test instead of passing silently.
        Assert.True(condition());
    }

    public void Dispose()
    {
        standin?.Dispose();
    }

    private sealed class ErrorCollector(ConcurrentQueue<string> errors) : ILoggerProvider, ILogger
    {
        public ILogger CreateLogger(string categoryName) => this;
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            // Only Error entries are collected, so the unanswered-server test waits for the job's
            // logged failure rather than for any log line.
            if (logLevel == LogLevel.Error)
                errors.Enqueue(formatter(state, exception));
        }

        public void Dispose()
        {
        }
    }
}
