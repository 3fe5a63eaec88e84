/*
 * Polls an NTP server and publishes the measured clock offset through the shared INtpInfoMonitor.
 * Each loop runs TryActualizeNtpInfo, resets or increments a consecutive-failure counter, and lets
 * UpdateSyncTimer pick the wait before the next query. The one-minute start timer is kept until a
 * query first succeeds; after that, queries run hourly, and every five minutes once three failures
 * happen in a row. When the last success is over three hours old, failures also clear the
 * synchronized flag. Cancelling the stopping token ends the loop quietly.
 */
using GuerrillaNtp;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Ntp.Configuration;

namespace TelnoVik.Talk.Ntp;

internal class NtpSyncHostedService : BackgroundService
{
    public NtpSyncHostedService(INtpInfoMonitor ntpInfoMonitor,
                                NtpConfiguration configuration,
                                ILogger<NtpSyncHostedService> logger)
    {
        _ntpInfoMonitor = ntpInfoMonitor;
        _configuration = configuration;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            while (true)
            {
                stoppingToken.ThrowIfCancellationRequested();

                var successActualizeInfo = await TryActualizeNtpInfo(stoppingToken);
                if (successActualizeInfo)
                    _errorsCount = 0;
                else
                    _errorsCount++;

                // The count is of consecutive failures. For example, a success gives 0 and hourly
                // polling, while a third failure in a row gives 3 and five-minute polling.
                _syncTimer = UpdateSyncTimer(_errorsCount);

                // A reused timer keeps the cadence it has had since creation, so query time does
                // not push later ticks back; a new timer waits one full period. Cancellation here
                // throws and leaves the loop.
                await _syncTimer.WaitForNextTickAsync(stoppingToken);
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    // Если синхронизация происходит нормально - запускаем обращение раз в час.
    private PeriodicTimer UpdateSyncTimer(uint errorsCount)
    {
        // Изначально, за дефолт принимается синхронизированное время,
        // чтобы не привязывать толерантность сдвига к сингалу от NtpSyncService
        if (_ntpInfoMonitor.Get() == NtpInfo.Default)
            return _syncTimer;

        // Counts 0, 1 and 2 keep hourly polling. A new timer is created only when the current
        // period differs, so repeated successes reuse the same timer.
        if (errorsCount < SyncErrorSkipBeforeSlowMode)
            return _syncTimer.Period != LongSyncInterval
                       ? new PeriodicTimer(LongSyncInterval)
                       : _syncTimer;

        return _syncTimer.Period != ShortSyncInterval
                   ? new PeriodicTimer(ShortSyncInterval)
                   : _syncTimer;
    }

    private async Task<bool> TryActualizeNtpInfo(CancellationToken token)
    {
        try
        {
            // The timeout and stopping tokens are linked, so either one cancels the query. Both
            // surface as OperationCanceledException, which is caught below and counted as a
            // failure.
            using var requestTimeoutCancellationToken = new CancellationTokenSource(_configuration.RequestTimeout);

            using var combinedToken = CancellationTokenSource.CreateLinkedTokenSource(token, requestTimeoutCancellationToken.Token);

            var client = new NtpClient(_configuration.Host, port: _configuration.Port);

            var result = await client.QueryAsync(combinedToken.Token);

            var timeInfo = new NtpInfo(result.CorrectionOffset,
                                       true,
                                       DateTime.UtcNow);

            // Duration takes the absolute value, so an offset of -150 ms also triggers the warning
            // against the 100 ms limit.
            if (timeInfo.CorrectionOffset.Duration() > _warningOffsetDelta)
                _logger.LogWarning("Отклонение локального времени {actualOffset} превышает допустимое значение {allowedOffsetDelta}",
                                   timeInfo.CorrectionOffset,
                                   _warningOffsetDelta);

            _ntpInfoMonitor.Update(timeInfo);
            _logger.LogInformation("Информация об отклонении локальных часов обновлена. Отклонение: {offset}", timeInfo.CorrectionOffset);
            return true;
        }
        catch (Exception ex) when (ex is NtpException or OperationCanceledException)
        {
            _logger.LogError(ex, "Ошибка обращения к ntp-серверам");
            var lastInfo = _ntpInfoMonitor.Get();
            // Before any success, LastSyncDate is null, the lifted comparison is false, and the
            // Default state stays unchanged. Otherwise the flag is cleared once more than three
            // hours have passed, keeping the old offset and date.
            if (lastInfo.LastSyncDate < DateTime.UtcNow.Subtract(TimeSpan.FromHours(3)) && lastInfo.IsSynchronized)
                _ntpInfoMonitor.Update(lastInfo with {IsSynchronized = false});
            return false;
        }
    }

    private readonly INtpInfoMonitor _ntpInfoMonitor;
    private readonly NtpConfiguration _configuration;
    private readonly ILogger<NtpSyncHostedService> _logger;
    private uint _errorsCount;
    private readonly TimeSpan _warningOffsetDelta = TimeSpan.FromMilliseconds(100);

    private PeriodicTimer _syncTimer = new(StartSyncInterval);

    private const uint SyncErrorSkipBeforeSlowMode = 3;

    private static readonly TimeSpan StartSyncInterval = TimeSpan.FromMinutes(1);
    private static readonly TimeSpan ShortSyncInterval = TimeSpan.FromMinutes(5);
    private static readonly TimeSpan LongSyncInterval = TimeSpan.FromHours(1);
}
