/*
 * Runs tasks without awaiting them, reporting failures through a logger or a callback, and repeats
 * an async action on a timer until cancelled.
 */
using Microsoft.Extensions.Logging;

namespace Talk.Platform.Common.Extensions;

public static class TaskExtensions
{
    /// <summary>
    /// Exceptions from the task are caught and logged rather than escaping the async void method.
    /// </summary>
    public static async void DontWait(
        this Task task,
        ILogger log,
        string errorLogMessageTemplate,
        params object[] logMessageParameters)
    {
        try
        {
            await task;
        }
        catch (Exception ex)
        {
            log.LogError(ex, errorLogMessageTemplate, logMessageParameters);
        }
    }

    public static Task RunPeriodicTask(Func<Task> action, TimeSpan interval, CancellationToken stoppingToken)
    {
        // StartNew yields a Task<Task>; GetResult waits only until WrapAction reaches its first
        // await, then returns the inner task that runs the loop.
        return Task
            .Factory
            .StartNew(
                WrapAction,
                new PeriodicTaskParams(action, interval, stoppingToken),
                stoppingToken,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Current)
            .GetAwaiter()
            .GetResult();
    }

    public static void SafeFireAndForget(this Task task, Action<Exception>? onError = null) =>
        task.ContinueWith(t =>
        {
            if (t.IsFaulted && onError != null)
                onError(t.Exception!);
        }, TaskContinuationOptions.OnlyOnFaulted);

    private static async Task WrapAction(object? state)
    {
        if (state is not PeriodicTaskParams taskParams)
        {
            throw new ArgumentException("Параметр state должен иметь тип PeriodicTaskParams");
        }

        using var updateInterval = new PeriodicTimer(taskParams.Interval);
        while (!taskParams.StoppingToken.IsCancellationRequested)
        {
            // The action first runs one interval after start; cancelling makes this wait throw,
            // and an exception from Action also ends the loop.
            await updateInterval.WaitForNextTickAsync(taskParams.StoppingToken);
            await taskParams.Action();
        }
    }

    private record PeriodicTaskParams(Func<Task> Action, TimeSpan Interval, CancellationToken StoppingToken);
}
