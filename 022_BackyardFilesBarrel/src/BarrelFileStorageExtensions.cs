/*
 * Lets callers holding only the IFileStorage abstraction reach Barrel-specific operations: crop
 * upload, metadata patch, and thumbnail lookup or download. Each extension first checks that the
 * instance is a BarrelFileStorage, then forwards the arguments unchanged, so argument checks still
 * happen in the instance methods.
 */
using Backyard.Barrel.Client;

namespace Backyard.Files.Barrel;

public static class BarrelFileStorageExtensions
{
    public static Task<FileInfo> UploadImageAndCropAsync(
        this IFileStorage fileStorage,
        Stream stream,
        string filePath,
        Rect rect,
        IDictionary<string, string> metadata = null,
        bool overwrite = false)
    {
        var barrelFileStorage = EnsureBarrelFileStorage(fileStorage);
        return barrelFileStorage.UploadImageAndCropAsync(stream, filePath, rect, metadata, overwrite);
    }

    public static Task PatchFileMetadataAsync(this IFileStorage fileStorage, string filePath, IDictionary<string,
        string> metadata)
    {
        var barrelFileStorage = EnsureBarrelFileStorage(fileStorage);
        return barrelFileStorage.PatchFileMetadataAsync(filePath, metadata);
    }

    public static Task<FileInfo> GetImageThumbnailAsync(this IFileStorage fileStorage, string filePath,
        string thumbnailName)
    {
        var barrelFileStorage = EnsureBarrelFileStorage(fileStorage);
        return barrelFileStorage.GetImageThumbnailAsync(filePath, thumbnailName);
    }

    public static Task<DownloadFileResult> DownloadImageThumbnailAsync(
        this IFileStorage fileStorage,
        string filePath,
        string thumbnailName)
    {
        var barrelFileStorage = EnsureBarrelFileStorage(fileStorage);
        return barrelFileStorage.DownloadImageThumbnailAsync(filePath, thumbnailName);
    }

    /// <summary>
    /// This is a runtime type test. Any other IFileStorage, including one that wraps a
    /// BarrelFileStorage, fails here, and the message names the type found. A null fileStorage also
    /// fails the pattern, and the GetType call then throws NullReferenceException.
    /// </summary>
    private static BarrelFileStorage EnsureBarrelFileStorage(IFileStorage fileStorage)
    {
        if (fileStorage is not BarrelFileStorage barrelFileStorage)
        {
            throw new InvalidOperationException($"Method is available only in BarrelFileStorage, but found {fileStorage.GetType()}");
        }
        return barrelFileStorage;
    }
}
