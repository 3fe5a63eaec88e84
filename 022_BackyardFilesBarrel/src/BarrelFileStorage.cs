/*
 * Implements the generic file storage contract on top of a Barrel client bound to one container.
 * Each public method checks its arguments, turns the caller's path into the form the client
 * expects, awaits the client and maps the response into FileInfo or DownloadFileResult through the
 * item extensions. Uploads split a full path into folder and file name. Lookups and downloads give
 * null or default when the client returns nothing, while the crop upload throws.
 */
using Backyard.Barrel.Client;
using Backyard.Barrel.Integration;

namespace Backyard.Files.Barrel;

public class BarrelFileStorage : IFileStorage
{
    private readonly IBarrelClient _client;

    public BarrelFileStorage(IBarrelClient client)
    {
        _client = client;
    }

    /// <summary>
    /// Reads the folder in pages of 1000, starting at page 1, and stops at the first empty page.
    /// For example, 2500 items take four calls: 1000, 1000, 500, then an empty page. An empty or
    /// null folderPath lists the root.
    /// </summary>
    public async Task<FileInfo[]> GetFilesAsync(string folderPath)
    {
        var items = new List<BarrelStorageItem>();
        int numPage = 1;
        BarrelStorageItem[] page;
        do
        {
            page = await _client.GetFilesAsync(NormalizeFilePath(folderPath, true), numPage++, 1000).ConfigureAwait(false);
            items.AddRange(page);
        } while (page.Length != 0);

        return items.Select(x => x.ToFileInfo()).ToArray();
    }

    public async Task<FileInfo> GetFileAsync(string filePath)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);

        // A null client response maps to a null FileInfo rather than an exception.
        var barrelResponse = await _client.GetFileAsync(NormalizeFilePath(filePath)).ConfigureAwait(false);
        return barrelResponse?.ToFileInfo();
    }

    public async Task<FileInfo> GetImageThumbnailAsync(string filePath, string thumbnailName)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);
        ArgumentException.ThrowIfNullOrWhiteSpace(thumbnailName);

        // Unlike the plain lookups, filePath is passed as given, without adding a leading slash.
        var barrelResponse = await _client.GetImageThumbnailAsync(filePath, thumbnailName).ConfigureAwait(false);
        return barrelResponse?.ToFileInfo();
    }

    public async Task<FileInfo> UploadFileAsync(
        Stream stream,
        string filePath,
        IDictionary<string, string> metadata = null,
        bool overwrite = false)
    {
        ArgumentNullException.ThrowIfNull(stream);
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);

        var path = GetPath(filePath);
        var fileName = GetFileName(filePath);

        var barrelResponse = await _client.UploadFileAsync(stream, path, fileName, metadata, overwrite)
            .ConfigureAwait(false);
        // Only the first stored item is returned; a null response, a missing item list or an empty
        // list all yield null.
        return barrelResponse?.StoredItems?.FirstOrDefault()?.ToFileInfo();
    }

    public async Task<FileInfo> UploadImageAndCropAsync(
        Stream stream,
        string filePath,
        Rect rect,
        IDictionary<string, string> metadata = null,
        bool overwrite = false)
    {
        ArgumentNullException.ThrowIfNull(stream);
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);

        var path = GetPath(filePath);
        var fileName = GetFileName(filePath);

        var barrelResponse = await _client.UploadImageAndCropAsync(stream, path, fileName, rect, metadata, overwrite)
            .ConfigureAwait(false);

        // The crop upload treats a null response and an empty item list as errors and throws,
        // where UploadFileAsync returns null.
        if (barrelResponse is null)
        {
            throw new BarrelFileStorageException("Error upload image and crop: null result, filePath: " + filePath);
        }

        if (barrelResponse.StoredItems is null || barrelResponse.StoredItems.Length == 0)
        {
            throw new BarrelFileStorageException("Error upload image and crop: empty stored items, filePath: " +
                                                 filePath);
        }


        return barrelResponse.StoredItems.First().ToFileInfo();
    }

    public Task PatchFileMetadataAsync(string filePath, IDictionary<string, string> metadata)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);
        ArgumentNullException.ThrowIfNull(metadata);
        // The client task is returned without awaiting, and the path is passed as given.
        return _client.PatchFileMetadataAsync(filePath, metadata);
    }

    public async Task<FileInfo> CopyFileAsync(
        string srcFilePath,
        string dstFilePath,
        IDictionary<string, string> metadata = null)
    {
        // With no metadata the copy result is returned directly. Otherwise the destination is
        // patched first and then read back, so the returned FileInfo carries the new metadata
        // rather than the copy's.
        var barrelResponse = await _client.CopyFileAsync(srcFilePath, dstFilePath, false).ConfigureAwait(false);
        if (metadata is null)
        {
            return barrelResponse.ToFileInfo();
        }

        await _client.PatchFileMetadataAsync(dstFilePath, metadata).ConfigureAwait(false);
        var item = await _client.GetFileAsync(dstFilePath).ConfigureAwait(false);
        return item.ToFileInfo();
    }

    public async Task<DownloadFileResult> DownloadFileAsync(string filePath)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);
        var barrelResponse = await _client.DownloadFileAsync(NormalizeFilePath(filePath)).ConfigureAwait(false);
        if (barrelResponse is null)
        {
            return default;
        }

        // The whole-file result carries only the total length from the response range, not its
        // bounds.
        return new(
            barrelResponse.ContentType, barrelResponse.Content, new(barrelResponse.Range.Length)
        );
    }

    public async Task<DownloadFileResult> DownloadFileAsync(string filePath, FileRange fileRange)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);
        ArgumentNullException.ThrowIfNull(fileRange);
        var barrelResponse = await _client
            .DownloadFileAsync(NormalizeFilePath(filePath), new RangeValue(fileRange.From, fileRange.To))
            .ConfigureAwait(false);
        if (barrelResponse is null)
        {
            return default;
        }

        // The returned range is taken from the response, not from fileRange.
        return new(
            barrelResponse.ContentType,
            barrelResponse.Content,
            new(barrelResponse.Range.From, barrelResponse.Range.To, barrelResponse.Range.Length)
        );
    }

    public async Task<DownloadFileResult> DownloadImageThumbnailAsync(string filePath, string thumbnailName)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);
        ArgumentException.ThrowIfNullOrWhiteSpace(thumbnailName);
        var barrelResponse = await _client.DownloadImageThumbnailAsync(filePath, thumbnailName).ConfigureAwait(false);
        if (barrelResponse is null)
        {
            return default;
        }

        return new(
            barrelResponse.ContentType,
            barrelResponse.Content,
            new(barrelResponse.Range.From, barrelResponse.Range.To, barrelResponse.Range.Length)
        );
    }

    public async Task DeleteFileAsync(string filePath, bool permanently = false)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(filePath);
        await _client.DeleteFileAsync(NormalizeFilePath(filePath), permanently).ConfigureAwait(false);
    }

    public Task MoveToAsync(string filePath, string newPath)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Returns the folder part, always with a leading slash: "a/b/c.txt" gives "/a/b" and
    /// "/a/c.txt" gives "/a". "/c.txt" or "c.txt", where the slash is at 0 or absent, gives "/". A
    /// path ending in a slash throws, since it names no file.
    /// </summary>
    private static string GetPath(string fullPath)
    {
        int lastSlashIndex = fullPath.LastIndexOf('/');

        if (lastSlashIndex == fullPath.Length - 1)
        {
            throw new ArgumentException("Missing path file " + fullPath, nameof(fullPath));
        }

        if (lastSlashIndex > 0)
        {
            return (fullPath[0] != '/' ? "/" : "") + fullPath.Substring(0, lastSlashIndex);
        }

        return "/";
    }

    /// <summary>
    /// Returns everything after the last slash: "a/b/c.txt" gives "c.txt", and a path with no slash
    /// comes back whole because the index is -1.
    /// </summary>
    private static string GetFileName(string fullPath)
    {
        int lastSlashIndex = fullPath.LastIndexOf('/');

        if (lastSlashIndex == fullPath.Length - 1)
        {
            throw new ArgumentException("Missing path file " + fullPath, nameof(fullPath));
        }

        return fullPath.Substring(lastSlashIndex + 1);
    }

    /// <summary>
    /// Adds a leading slash, and for folders a trailing one: "docs" as a folder becomes "/docs/",
    /// and "a.txt" as a file becomes "/a.txt". An empty or null folder means the root "/", while an
    /// empty or null file path throws.
    /// </summary>
    private static string NormalizeFilePath(string path, bool isFolder = false)
    {
        if (string.IsNullOrEmpty(path))
        {
            if (isFolder)
            {
                return "/";
            }

            throw new ArgumentNullException(nameof(path));
        }

        if (!path.StartsWith('/'))
        {
            path = "/" + path;
        }

        if (isFolder && !path.EndsWith('/'))
        {
            path += "/";
        }

        return path;
    }
}
