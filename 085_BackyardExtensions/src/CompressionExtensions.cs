using System.IO.Compression;

namespace Backyard.Extensions;

/// <summary>
/// Provides extensions for .NET compression types.
/// </summary>
public static class CompressionExtensions
{
    /// <summary>
    /// Creates an new entry in the .zip file.
    /// </summary>
    /// <param name="zip">The .zip archive.</param>
    /// <param name="entryName">The new entry file name with extension (<c>filename.extension</c>).</param>
    /// <param name="content">The new entry file content.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns><see cref="Task"/>.</returns>
    public static Task CreateEntry(this ZipArchive zip, string entryName, Stream content, CancellationToken ct = default)
    {
        // Content is written from the stream's current position. The caller keeps ownership of the
        // stream; it is not disposed here.
        var entry = zip.CreateEntry(entryName);
        
        return Copy(content, entry, ct);
    }

    /// <summary>
    /// Creates an new entry in the .zip file.
    /// </summary>
    /// <param name="zip">The .zip archive.</param>
    /// <param name="entryName">The new entry file name with extension (<c>filename.extension</c>).</param>
    /// <param name="content">The new entry file content.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns><see cref="Task"/>.</returns>
    public static Task CreateEntry(this ZipArchive zip, string entryName, ReadOnlyMemory<byte> content, CancellationToken ct = default)
    {
        // The entry is created before writing, so the archive records it even if the write is
        // cancelled.
        var entry = zip.CreateEntry(entryName);

        return Copy(content, entry, ct);
    }

    /// <summary>
    /// Creates an new entry in the .zip file.
    /// </summary>
    /// <param name="zip">The .zip archive.</param>
    /// <param name="entryName">The new entry file name with extension (<c>filename.extension</c>).</param>
    /// <param name="contentWriter">The new entry file content writer.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns><see cref="Task"/>.</returns>
    public static Task CreateEntry(this ZipArchive zip, string entryName, Func<Stream, CancellationToken, Task> contentWriter, CancellationToken ct = default)
    {
        // The delegate gets the entry's write stream. It must not dispose that stream or keep it
        // after its task completes, because the stream is disposed here afterwards.
        var entry = zip.CreateEntry(entryName);

        return Copy(contentWriter, entry, ct);
    }

    /// <summary>
    /// Creates an new entry in the .zip file.
    /// </summary>
    /// <param name="zip">The .zip archive.</param>
    /// <param name="entryName">The new entry file name with extension (<c>filename.extension</c>).</param>
    /// <param name="content">The new entry file content.</param>
    /// <param name="compressionLevel">The compression level of content.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns><see cref="Task"/>.</returns>
    public static Task CreateEntry(this ZipArchive zip, string entryName, Stream content, CompressionLevel compressionLevel, CancellationToken ct = default)
    {
        var entry = zip.CreateEntry(entryName, compressionLevel);

        return Copy(content, entry, ct);
    }

    /// <summary>
    /// Creates an new entry in the .zip file.
    /// </summary>
    /// <param name="zip">The .zip archive.</param>
    /// <param name="entryName">The new entry file name with extension (<c>filename.extension</c>).</param>
    /// <param name="content">The new entry file content.</param>
    /// <param name="compressionLevel">The compression level of content.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns><see cref="Task"/>.</returns>
    public static Task CreateEntry(this ZipArchive zip, string entryName, ReadOnlyMemory<byte> content, CompressionLevel compressionLevel, CancellationToken ct = default)
    {
        var entry = zip.CreateEntry(entryName, compressionLevel);

        return Copy(content, entry, ct);
    }

    /// <summary>
    /// Creates an new entry in the .zip file.
    /// </summary>
    /// <param name="zip">The .zip archive.</param>
    /// <param name="entryName">The new entry file name with extension (<c>filename.extension</c>).</param>
    /// <param name="contentWriter">The new entry file content writer.</param>
    /// <param name="compressionLevel">The compression level of content.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns><see cref="Task"/>.</returns>
    public static Task CreateEntry(this ZipArchive zip, string entryName, Func<Stream, CancellationToken, Task> contentWriter, CompressionLevel compressionLevel, CancellationToken ct = default)
    {
        var entry = zip.CreateEntry(entryName, compressionLevel);

        return Copy(contentWriter, entry, ct);
    }

    /// <summary>
    /// The entry stream is disposed before the task completes. ZipArchive finalizes the entry's
    /// data on dispose, and only one entry can be open for writing at a time. Callers must
    /// therefore await each CreateEntry before starting the next one on the same archive.
    /// </summary>
    private static async Task Copy(Stream content, ZipArchiveEntry entry, CancellationToken ct)
    {
        var entryContent = await entry.OpenAsync(ct).ConfigureAwait(false);
        await using var disposal = entryContent.ConfigureAwait(false);
        await content.CopyToAsync(entryContent, ct).ConfigureAwait(false);
    }

    private static async Task Copy(ReadOnlyMemory<byte> content, ZipArchiveEntry entry, CancellationToken ct)
    {
        var entryContent = await entry.OpenAsync(ct).ConfigureAwait(false);
        await using var disposal = entryContent.ConfigureAwait(false);
        await entryContent.WriteAsync(content, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Any exception from the delegate propagates, and the entry stream is still disposed.
    /// </summary>
    private static async Task Copy(Func<Stream, CancellationToken, Task> contentWriter, ZipArchiveEntry entry, CancellationToken ct)
    {
        var entryContent = await entry.OpenAsync(ct).ConfigureAwait(false);
        await using var disposal = entryContent.ConfigureAwait(false);
        await contentWriter(entryContent, ct).ConfigureAwait(false);
    }
}
