/*
 * Marks the whiteboard monitor as Started, then idles until the host's stopping token fires. After
 * that it marks the monitor as Stopping and stops the whiteboard servers through the factory.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Host.BackgroundService;

namespace TelnoVik.Talk.Whiteboards.Server.LifeCycle;

public class WhiteboardsHostLifecycleHostedService : StopDependsBackgroundService
{
    public WhiteboardsHostLifecycleHostedService(
        IWhiteboardMonitor whiteboardMonitor,
        IWhiteboardsServerFactory whiteboardsServerFactory)
    {
        _whiteboardMonitor = whiteboardMonitor;
        _whiteboardsServerFactory = whiteboardsServerFactory;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        _whiteboardMonitor.HostState = WhiteboardHostLifecycleState.Started;
        // Ждем, пока хост приложения отменит этот токен при остановке.
        var tcs = new TaskCompletionSource();
        try
        {
            // The callback cancels the task when shutdown begins, or at once if the token is
            // already cancelled. The resulting OperationCanceledException is swallowed so that the
            // stop steps below still run.
            stoppingToken.Register(() => tcs.SetCanceled(stoppingToken));
            await tcs.Task;
        }
        catch (OperationCanceledException)
        { }

        _whiteboardMonitor.HostState = WhiteboardHostLifecycleState.Stopping;
        _whiteboardsServerFactory.Stop();
    }

    private readonly IWhiteboardMonitor _whiteboardMonitor;
    private readonly IWhiteboardsServerFactory _whiteboardsServerFactory;
}
