namespace Backyard.Files;

public class DownloadFileResult
{
    public DownloadFileResult(string contentType, Stream content, FileRange range)
    {
        ContentType = contentType;
        Content = content;
        Range = range;
    }

    public string ContentType { get; }

    /// <summary>
    /// The open body; the caller disposes it.
    /// </summary>
    public Stream Content { get; }

    public FileRange Range { get; }
}
