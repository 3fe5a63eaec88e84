namespace TelnoVik.Talk.Common.Host.FormHandling;

/// <summary>
/// Receives the parts of a multipart form as they are read: files, plain fields, then the end.
/// </summary>
public interface IFileUploader
{
    Task Upload(string fileName, string? contentType, Stream stream);

    void AddData(string key, string value);

    Task Completed();
}
