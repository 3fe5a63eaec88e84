/*
 * Runs for the host's lifetime and, on a fixed period, writes the current UTC time as the
 * last-activity date of each board the server factory reports as active. The loop updates first
 * and then waits, so one update happens at start before the first tick. Stopping the host cancels
 * the wait, and the resulting cancellation exception ends the loop quietly.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using TelnoVik.Talk.Whiteboards.Common.Configuration;
using TelnoVik.Talk.Whiteboards.Services;

namespace TelnoVik.Talk.Whiteboards.Server;

public class WhiteboardActivityProlongator : BackgroundService
{
    public WhiteboardActivityProlongator(
        IWhiteboardsServerFactory whiteboardsServerFactory,
        IWhiteboardsService whiteboardsService,
        ILogger<WhiteboardActivityProlongator> logger)
    {
        _whiteboardsServerFactory = whiteboardsServerFactory;
        _whiteboardsService = whiteboardsService;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                await Prolongate();
                await _prolongationTimer.WaitForNextTickAsync(stoppingToken);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    private async Task Prolongate()
    {
        // Several links of one board yield one id here, because the factory's list is already
        // distinct per board.
        var boardIds = _whiteboardsServerFactory.GetActiveWhiteboards().Select(k => k.BoardId);

        try
        {
            // Only MongoException is caught, so a failed database write is logged and the next
            // tick tries again with the then-active boards; any other exception leaves
            // ExecuteAsync.
            await _whiteboardsService.SetActivityDate(boardIds, DateTime.UtcNow);
        }
        catch (MongoException e)
        {
            _logger.LogError(e, "Произошла ошибка во время обновления даты последней активности досок в базе данных");
        }
    }

    /// <summary>
    /// The timer is created with the object, so the interval is read from configuration once.
    /// </summary>
    private readonly PeriodicTimer _prolongationTimer = new(WhiteboardConfiguration.ActivityProlongationInterval);
    private readonly IWhiteboardsServerFactory _whiteboardsServerFactory;
    private readonly IWhiteboardsService _whiteboardsService;
    private readonly ILogger<WhiteboardActivityProlongator> _logger;
}
