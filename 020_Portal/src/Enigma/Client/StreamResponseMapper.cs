/*
 * Maps successful status codes to a result holding the response stream itself, unread, so the
 * caller reads the body from it.
 */
using Portal.Common;
using System.IO;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Enigma.Client;

internal class StreamResponseMapper : IResponseMapper<OperationResult<Stream>>
{
    public static readonly StreamResponseMapper Instance = new StreamResponseMapper();

    public bool CanMap(Response response)
    {
        return response.Code.IsSuccessful();
    }

    public OperationResult<Stream> Map(Response response)
    {
        return OperationResult<Stream>.CreateSuccessful((int)response.Code, response.Stream);
    }
}
