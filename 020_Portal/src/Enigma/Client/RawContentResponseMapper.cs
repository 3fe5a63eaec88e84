/*
 * Maps only 200 responses with a body to a string result; other success codes and empty bodies are
 * left unmapped.
 */
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Enigma.Client;

public class RawContentResponseMapper : IResponseMapper<OperationResult<string>>
{
    public static readonly RawContentResponseMapper Instance = new RawContentResponseMapper();

    public bool CanMap(Response response)
    {
        return response.Code == ResponseCode.Ok && response.HasContent;
    }

    public OperationResult<string> Map(Response response)
    {
        // Uses Content.ToString without the Content-Type charset, unlike
        // EnigmaRawContentResponseMapper.
        return OperationResult<string>.CreateSuccessful((int)response.Code, response.Content.ToString());
    }
}
