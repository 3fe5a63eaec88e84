/*
 * Declares the file operations that BarrelClient implements and that the image extensions build
 * on, addressed by container-relative paths.
 */
namespace Backyard.Barrel.Client
{
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using Backyard.Barrel.Integration;

    public interface IBarrelClient
    {
        Task DeleteFileAsync(string filePath, bool permanently = false);
        /// <summary>
        /// Returns null when the service answers 404 with its structured error body; GetFileAsync
        /// does the same.
        /// </summary>
        Task<BarrelDownloadResult> DownloadFileAsync(string filePath);
        Task<BarrelDownloadResult> DownloadFileAsync(string filePath, RangeValue rangeValue);
        Task<BarrelStorageItem> GetFileAsync(string filePath);
        Task<BarrelStorageItem[]> GetFilesAsync(string folderPath, int numPage = 1, int pageSize = 1000);
        Task PatchFileMetadataAsync(string filePath, IDictionary<string, string> metadata);
        Task<BarrelUploadResult> UploadFileAsync(Stream stream, string filePath, string fileName, IDictionary<string, string> metadata, bool overwrite);
        /// <summary>
        /// The first parameter is the source path; the copy is written to destination.
        /// </summary>
        Task<BarrelStoredItem> CopyFileAsync(string filePath, string destination, bool overwrite);
    }
}
