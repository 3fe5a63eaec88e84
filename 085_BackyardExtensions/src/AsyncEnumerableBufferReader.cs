/*
 * Prefetches items from an async sequence into a bounded channel, so the producer runs ahead of
 * the consumer by up to bufferSize items. Read starts FillChannel in the background and returns
 * ReadChannel to drain the channel, linking both to one cancellation source. A source exception
 * completes the channel with that error.
 */
using System.Runtime.CompilerServices;
using System.Threading.Channels;

namespace Backyard.Extensions;

/// <summary>
/// Represents the async streaming to buffer reader.
/// </summary>
/// <typeparam name="T">Type of entry.</typeparam>
public sealed class AsyncEnumerableBufferReader<T>
{
    private IAsyncEnumerable<T> source;
    private readonly Channel<T> _channel;

    public AsyncEnumerableBufferReader(IAsyncEnumerable<T> source, int bufferSize)
    {
        this.source = source;

        _channel = Channel.CreateBounded<T>(new BoundedChannelOptions(bufferSize)
        {
            SingleReader = true,
            SingleWriter = true,
        });
    }

    public IAsyncEnumerable<T> Read(CancellationToken ct)
    {
        var fillCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
        // The fill task is not awaited, so its errors reach the reader only through channel
        // completion.
        _ = FillChannel(fillCts.Token); 
        return ReadChannel(fillCts, ct);
    }

    private async IAsyncEnumerable<T> ReadChannel(CancellationTokenSource fillCts, [EnumeratorCancellation] CancellationToken ct)
    {
        try
        {
            await foreach (var item in _channel.Reader.ReadAllAsync(ct))
                yield return item;
        }
        finally
        {
            // Runs on normal end, early break or cancellation, so the producer never stays blocked
            // on a full channel.
            fillCts.Cancel();
            fillCts.Dispose();
        }
    }

    private async Task FillChannel(CancellationToken ct)
    {
        try
        {
            await foreach (var item in source.WithCancellation(ct))
                await _channel.Writer.WriteAsync(item, ct);

            _channel.Writer.Complete();
        }
        catch (Exception ex)
        {
            _channel.Writer.TryComplete(ex);
        }
    }
}
