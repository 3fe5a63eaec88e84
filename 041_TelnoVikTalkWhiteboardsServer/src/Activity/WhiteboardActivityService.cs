/*
 * Records whiteboard openings as RecentWhiteboard entries in an in-memory set and writes them in
 * batches through IRecentWhiteboardsService. The constructor starts a periodic flush every five
 * seconds. JoinToWhiteboard normally only adds to the buffer. Under the functional or Playwright
 * test runners it flushes at once, so tests see the entry without waiting. A failed write is
 * logged, and that batch is not put back.
 */
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Common.Data.Collections;
using TelnoVik.Talk.Common.Exceptions;
using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.Whiteboards.Services;

namespace TelnoVik.Talk.Whiteboards.Server.Activity;

public class WhiteboardActivityService : IWhiteboardActivityService
{
    private readonly IRecentWhiteboardsService _recentWhiteboardsService;
    private readonly ILogger<WhiteboardActivityService> _logger;
    private ConcurrentSet<RecentWhiteboard> _recentWhiteboardsBuffer = new();

    private static readonly TimeSpan FlushInterval = TimeSpan.FromSeconds(5);

    public WhiteboardActivityService(IRecentWhiteboardsService recentWhiteboardsService,
                                     ILogger<WhiteboardActivityService> logger)
    {
        _recentWhiteboardsService = recentWhiteboardsService;
        _logger = logger;

        // The periodic task gets CancellationToken.None, so nothing cancels it through its token.
        global::Talk.Platform.Common.Extensions.TaskExtensions.RunPeriodicTask(FlushRecentWhiteboards, FlushInterval, CancellationToken.None);
    }

    public async Task JoinToWhiteboard(string domainId, string whiteboardKey, string userId)
    {
        var recentWhiteboard = new RecentWhiteboard
            {DomainId = domainId, WhiteboardKey = whiteboardKey, OpenedBy = UserRef.Create(userId), OpenDate = DateTime.UtcNow};
        _recentWhiteboardsBuffer.Add(recentWhiteboard);
        if (EnvironmentSettings.IsFunctionalTestsRunner() ||
            EnvironmentSettings.IsPlaywrightTestsRunner())
            await FlushRecentWhiteboards();
    }

    private async Task FlushRecentWhiteboards()
    {
        // The live buffer is swapped for an empty set in one atomic step. Later joins then go to
        // the next batch while this copy is written.
        var recentWhiteboardsBufferCopy = Interlocked.Exchange(ref _recentWhiteboardsBuffer, new ConcurrentSet<RecentWhiteboard>());
        try
        {
            await _recentWhiteboardsService.AddOrUpdateRecentWhiteboards(recentWhiteboardsBufferCopy);
        }
        catch (Exception e)
        {
            // After this the batch copy is dropped; the next flush sends only entries added since
            // the swap.
            _logger.LogError(e, "Ошибка при добавлении недавних досок");
        }
    }
}
