/*
 * Carries an upload's stream, file name, optional content type and uploader id to
 * FilesService.Upload, which stores a null content type as application/octet-stream.
 */
namespace TelnoVik.Talk.Files;

public class FileUploadParams
{
    private FileUploadParams(Stream stream, string fileName, string? contentType, string userId)
    {
        Stream = stream;
        FileName = fileName;
        ContentType = contentType;
        UserId = userId;
    }

    public Stream Stream { get; }
    public string FileName { get; }
    public string? ContentType { get; }
    public string UserId { get; }

    public static FileUploadParams Create(Stream stream, string fileName, string? contentType, string userId) =>
        new(stream, fileName, contentType, userId);
}
