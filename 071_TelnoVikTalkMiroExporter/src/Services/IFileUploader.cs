/*
 * Uploads a named file stream for a domain and a user to a given address.
 */
using TelnoVik.Talk.MiroExporter.Models;

namespace TelnoVik.Talk.MiroExporter.Services;

public interface IFileUploader
{
    Task<UploadFileInfo> Upload(string url, string domainId, string userId, string fileName, Stream fileStream);
}
