namespace Backyard.Files;

/// <summary>
/// A byte range of a file: a request asks for From..To; a download reports what came back and the file's Length.
/// </summary>
public class FileRange
{
    public FileRange(long? from, long? to, long? length)
    {
        From = from;
        To = to;
        Length = length;
    }

    public FileRange(long? length)
    {
        Length = length;
    }

    public long? From { get; }
    public long? To { get; }
    public long? Length { get; }
}
