/*
 * Turns any response that has a body into a string result. A 200 gives the body decoded with the
 * charset from Content-Type, and every other code except 500 gives an IncorrectArguments error.
 */
using Portal.Common;
using System;
using System.Collections.Generic;
using System.Text;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Enigma.Client;

internal class EnigmaRawContentResponseMapper : IResponseMapper<OperationResult<string>>
{
    public static readonly EnigmaRawContentResponseMapper Instance = new EnigmaRawContentResponseMapper();

    public bool CanMap(Response response)
    {
        // Only the presence of a body is checked, so error responses with bodies are claimed here
        // too, and bodiless ones are not mapped.
        return response.HasContent;
    }

    public OperationResult<string> Map(Response response)
    {
        switch (response.Code)
        {
            case ResponseCode.Ok:
                {
                    var encoding = GetEncoding(response);
                    return OperationResult<string>.CreateSuccessful((int)response.Code, response.Content.ToString(encoding));
                }
            // A 500 with a body is reported as an unknown service error, with the body text as the
            // single message.
            case ResponseCode.InternalServerError:
                {
                    return OperationResult<string>.CreateServiceError((int)response.Code, ErrorStatus.UnknownError, new List<string> { response.Content.ToString() });
                }
            // Every other status with a body ends here, including successful codes other than 200,
            // such as 201.
            default:
                {
                    return OperationResult<string>.CreateError(OperationStatus.IncorrectArguments, (int)response.Code);
                }
        }
    }

    /// <summary>
    /// Example: "text/plain; charset=utf-16" decodes as UTF-16, while a missing or empty header, or
    /// a header with no charset, falls back to UTF-8.
    /// </summary>
    private Encoding GetEncoding(Response response)
    {
        if (response.HasHeaders && !string.IsNullOrEmpty(response.Headers["Content-Type"]))
        {
            // The ContentType constructor throws FormatException on a malformed header, and
            // Encoding.GetEncoding throws ArgumentException for an unknown charset name.
            var contentType = new System.Net.Mime.ContentType(response.Headers["Content-Type"]);
            if (!string.IsNullOrEmpty(contentType.CharSet)) return Encoding.GetEncoding(contentType.CharSet);
        }
        return Encoding.UTF8;
    }
}
