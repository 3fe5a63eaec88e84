using System.Diagnostics;

namespace Backyard.Extensions;

/// <summary>
/// Represents a thread-signaling event which set when at least one of threads executed necessary amount of signals.
/// </summary>
[DebuggerDisplay("Set = {IsSet}")]
public sealed class AtLeastCountEvent : IDisposable
{
    /// <summary>
    /// Counts down from the requested number. Only the call that brings it to exactly zero opens
    /// the event.
    /// </summary>
    private int _signalsCount;

    /// <summary>
    /// Whether the signals count reached the required value.
    /// </summary>
    public bool IsSet => _resetEvent.IsSet;

    private readonly ManualResetEventSlim _resetEvent = new ManualResetEventSlim(false);

    /// <summary>
    /// Creates the instance of at least count event.
    /// </summary>
    /// <param name="signalsCount">Signals count need for the set.</param>
    public AtLeastCountEvent(int signalsCount)
    {
        // Zero is allowed and means the event starts out open.
        ArgumentOutOfRangeException.ThrowIfNegative(signalsCount);

        if (signalsCount == 0)
            _resetEvent.Set();

        _signalsCount = signalsCount;
    }

    /// <summary>
    /// Waits for is event set is true.
    /// </summary>
    public void Wait() =>
        _resetEvent.Wait();

    /// <summary>
    /// Fires the set signal which increase the signals counter.
    /// </summary>
    public void Set()
    {
        // Once the event is open, further signals do not touch the counter.
        if (IsSet)
            return;

        // Interlocked keeps concurrent signals from losing a decrement. If several threads race
        // past the IsSet check, only one sees zero.
        if (Interlocked.Decrement(ref _signalsCount) == 0)
            _resetEvent.Set();
    }

    public void Dispose() =>
        _resetEvent.Dispose();
}
