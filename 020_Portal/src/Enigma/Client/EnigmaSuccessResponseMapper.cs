/*
 * Maps successful status codes to a result holding the body deserialized as JSON into T.
 */
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Enigma.Client;

internal class EnigmaSuccessResponseMapper<T> : IResponseMapper<OperationResult<T>>
{
    public static readonly EnigmaSuccessResponseMapper<T> Instance = new EnigmaSuccessResponseMapper<T>();

    public bool CanMap(Response response)
    {
        return response.Code.IsSuccessful();
    }

    public OperationResult<T> Map(Response response)
    {
        // Reads response.Stream rather than buffered Content, so it fits responses received as a
        // stream.
        return OperationResult<T>.CreateSuccessful((int)response.Code, JsonSerializer.Instance.Deserialize<T>(response.Stream));
    }
}
