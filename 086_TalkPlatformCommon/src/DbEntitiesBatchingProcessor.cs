using System.Collections.Concurrent;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Talk.Platform.Common;

/// <summary>
/// Процессор накапливающий сущности для обработки и добавления в бд
/// Может обработать одну и ту же сущность несколько раз. Сущности должны быть устойчивы к дедупликации
/// </summary>
public class DbEntitiesBatchingProcessor<TEntity> : IDisposable
{
    private readonly bool _autoClearAfterProcess;

    private readonly ILogger _logger;
    private readonly Func<ICollection<TEntity>, Task> _processFunction;
    public readonly TimeSpan UpdatePeriod;

    /// <summary>
    /// Сущности для обработки по ключу
    /// </summary>
    private volatile ConcurrentDictionary<string, TEntity> _entitiesToProcess = new();

    /// <summary>
    /// токен для остановки задачи по обработке сущностей
    /// </summary>
    private readonly CancellationTokenSource _tokenSource = new();

    /// <summary>
    /// блокировка для согласованной замены словаря и добавления сущностей
    /// </summary>
    private readonly object _swapLock = new();

    /// <summary>
    /// Starts the background loop at once. The first batch runs no earlier than one UpdatePeriod
    /// after construction.
    /// </summary>
    public DbEntitiesBatchingProcessor(Func<ICollection<TEntity>, Task> processFunction, TimeSpan updatePeriod,
        bool autoClearAfterProcess, ILogger logger)
    {
        _processFunction = processFunction;
        UpdatePeriod = updatePeriod;
        _autoClearAfterProcess = autoClearAfterProcess;
        _logger = logger;
        Task.Factory.StartNew(RunAsync, TaskCreationOptions.LongRunning);
    }

    /// <summary>
    /// Попытаться добавить сущность в словарь на обработку
    /// </summary>
    public bool TryAddEntity(string key, TEntity entity)
    {
        // This takes the same lock as the swap in RunAsync. An add therefore finishes before the
        // old dictionary's values are read, and is not lost between dictionaries.
        lock (_swapLock)
        {
            return _entitiesToProcess.TryAdd(key, entity);
        }
    }

    /// <summary>
    /// Попытаться убрать сущность из списка на обработку
    /// </summary>
    public bool TryRemoveEntity(string key)
    {
        return _entitiesToProcess.TryRemove(key, out _);
    }

    /// <summary>
    /// Проверить наличие ключа в словаре
    /// </summary>
    public bool ContainsEntity(string key)
    {
        return _entitiesToProcess.ContainsKey(key);
    }

    /// <summary>
    /// Добавить или обновить сущность по ключу
    /// </summary>
    public void AddOrUpdateEntity(string key, TEntity entity)
    {
        lock (_swapLock)
        {
            _entitiesToProcess.AddOrUpdate(key, entity, (_, _) => entity);
        }
    }

    /// <summary>
    /// Сброс в обработчик содержимого словаря
    /// </summary>
    public async Task FlushAsync()
    {
        // Sends the current contents without clearing them, so the next loop run may process the
        // same entities again.
        if (_entitiesToProcess.Count == 0)
        {
            return;
        }

        await _processFunction(_entitiesToProcess.Values);
    }

    private async Task RunAsync()
    {
        // подождать один период перед первым запуском
        await Task.Delay((int)UpdatePeriod.TotalMilliseconds);
        while (!_tokenSource.Token.IsCancellationRequested)
        {
            var watch = Stopwatch.StartNew();
            try
            {
                if (_entitiesToProcess.Count > 0)
                {
                    // Keep the old reference. With auto-clear the field gets an empty dictionary,
                    // and this batch is processed from the old one.
                    var entitiesToProcess = _entitiesToProcess;
                    if (_autoClearAfterProcess)
                    {
                        lock (_swapLock)
                        {
                            _entitiesToProcess = new ConcurrentDictionary<string, TEntity>();
                        }
                    }

                    // Values is read after the swap, so adds already inside the lock are included.
                    var entitiesToProcessValues = entitiesToProcess.Values;
                    await _processFunction(entitiesToProcessValues);
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and the loop goes on. With auto-clear the failed batch is
                // already swapped out and is not retried.
                _logger.LogWarning(e, "Ошибка обработки запросов пачкой: {errorMessage}", e.Message);
            }

            // The run time is subtracted so runs start about one period apart. A 5000 ms period
            // and a 1200 ms run wait 3800 ms; an overlong run starts the next one at once.
            var delay = UpdatePeriod.TotalMilliseconds - watch.ElapsedMilliseconds;

            if (delay > 0)
            {
                await Task.Delay((int)delay);
            }
        }
    }

    /// <summary>
    /// Flushes synchronously, then cancels. A pending delay is not interrupted, so the loop exits
    /// only after its current wait ends.
    /// </summary>
    public void Dispose()
    {
        // выполняем обработку все, что накопилось и выходим
        FlushAsync().GetAwaiter().GetResult();

        _tokenSource.Cancel();
    }
}
