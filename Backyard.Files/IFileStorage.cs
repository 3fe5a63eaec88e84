/*
 * Asynchronous file operations of one storage, each addressed by path. Metadata arguments default
 * to null, upload defaults to not overwriting, and delete defaults to not permanent. A ranged
 * download reports what came back in DownloadFileResult.Range.
 */
namespace Backyard.Files;

public interface IFileStorage
{
    Task<FileInfo[]> GetFilesAsync(string folderPath);

    Task<FileInfo> GetFileAsync(string filePath);

    Task<FileInfo> UploadFileAsync(Stream stream, string filePath, IDictionary<string, string> metadata = null, bool overwrite = false);

    Task<FileInfo> CopyFileAsync(string srcFilePath, string dstFilePath, IDictionary<string, string> metadata = null);

    Task<DownloadFileResult> DownloadFileAsync(string filePath);

    Task<DownloadFileResult> DownloadFileAsync(string filePath, FileRange fileRange);

    Task DeleteFileAsync(string filePath, bool permanently = false);

    Task MoveToAsync(string filePath, string newPath);
}
