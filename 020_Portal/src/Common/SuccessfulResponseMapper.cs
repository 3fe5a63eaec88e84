/*
 * Maps any successful status code to a successful OperationResult. The non-generic mapper keeps
 * only the numeric code, and the generic one also deserializes the body as JSON into T. Both are
 * stateless and shared through Instance.
 */
using Vostok.Clusterclient.Core.Model;

namespace Portal.Common;

internal class SuccessfulResponseMapper : IResponseMapper<OperationResult>
{
    public static readonly SuccessfulResponseMapper Instance = new SuccessfulResponseMapper();

    public bool CanMap(Response response)
    {
        return response.Code.IsSuccessful();
    }

    public OperationResult Map(Response response)
    {
        return OperationResult.CreateSuccessful((int)response.Code);
    }
}

internal class SuccessfulResponseMapper<T> : IResponseMapper<OperationResult<T>>
{
    public static readonly SuccessfulResponseMapper<T> Instance = new SuccessfulResponseMapper<T>();

    public bool CanMap(Response response)
    {
        return response.Code.IsSuccessful();
    }

    public OperationResult<T> Map(Response response)
    {
        // Deserializes from the buffered Content copied into a memory stream, whereas
        // EnigmaSuccessResponseMapper reads response.Stream.
        return OperationResult<T>.CreateSuccessful((int)response.Code, JsonSerializer.Instance.Deserialize<T>(response.Content.ToMemoryStream()));
    }
}
