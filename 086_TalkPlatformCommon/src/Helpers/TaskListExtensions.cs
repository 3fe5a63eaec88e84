namespace Talk.Platform.Common.Helpers;

public static class TaskListExtensions
{
    /// <summary>
    /// Runs the actions with at most maxDegreeOfParallelism at once. With continueOnError a failed action is
    /// passed to onError and the rest go on; otherwise the first failure is thrown once the started actions end.
    /// </summary>
    public static async Task RunParallel(
        this List<Func<Task>> actions,
        int maxDegreeOfParallelism,
        CancellationToken token,
        bool continueOnError,
        Action<Exception>? onError)
    {
        await Parallel.ForEachAsync(
            actions,
            new ParallelOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism, CancellationToken = token },
            async (action, _) =>
            {
                try
                {
                    await action();
                }
                catch (Exception e) when (continueOnError)
                {
                    onError?.Invoke(e);
                }
            });
    }
}
