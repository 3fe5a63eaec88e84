/*
 * Turn one named file part into HttpContent for a multipart form upload, taken either from a byte
 * array or from a stream. Each Build call creates new content whose headers carry the given media
 * type and a form-data Content-Disposition with the field name and file name.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace Talk.Platform.Client.Common.Requests.Multipart;

internal record MultipartChunk(string Name, string FileName, byte[] Content, string ContentType)
{
    /// <summary>
    /// ContentType must parse as a media type such as "image/png"; otherwise MediaTypeHeaderValue
    /// throws.
    /// </summary>
    public HttpContent Build() => new ByteArrayContent(Content)
    {
        Headers =
        {
            ContentType = new MediaTypeHeaderValue(ContentType),
            ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = Name,
                FileName = FileName
            }
        }
    };
}

internal record StreamMultipartChunk(string Name, string FileName, System.IO.Stream Content, string ContentType)
{
    /// <summary>
    /// StreamContent reads the stream only when the content is sent and disposes it along with the
    /// content, so the stream must stay open until the upload ends.
    /// </summary>
    public HttpContent Build() => new StreamContent(Content)
    {
        Headers =
        {
            ContentType = new MediaTypeHeaderValue(ContentType),
            ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = Name,
                FileName = FileName
            }
        }
    };
}
