/*
 * Maps a stored File to TalkFileMeta based on its runtime type. Documents give basic metadata, and
 * images add height and width.
 */
using TelnoVik.Talk.Api.Entities.Files;
using TelnoVik.Talk.Files.Domain;

namespace TelnoVik.Talk.Web.Extensions;

public static class FilesExtensions
{
    public static TalkFileMeta ToTalkFileMeta(this File file)
    {
        // Any File that is neither a Document nor an Image throws ArgumentException, so a new
        // subtype needs its own case here.
        return file switch
        {
            Document document => BuildDocumentFileMeta(document),
            Image image       => BuildImageFileMeta(image),
            _                 => throw new ArgumentException("File had incorrect format")
        };
    }
    static TalkFileMeta BuildDocumentFileMeta(Document document)
    {
        return new TalkFileMeta
        {
            Id = document.Key,
            Created = document.CreatedDate,
            ContentType = document.ContentType,
            FileName = document.FileName,
            Size = document.Size,
        };
    }

    static TalkFileMeta BuildImageFileMeta(Image image)
    {
        return new TalkFileMeta
        {
            Id = image.Key,
            Created = image.CreatedDate,
            ContentType = image.ContentType,
            FileName = image.FileName,
            Height = image.Height,
            Width = image.Width,
            Size = image.Size,
        };
    }
}
