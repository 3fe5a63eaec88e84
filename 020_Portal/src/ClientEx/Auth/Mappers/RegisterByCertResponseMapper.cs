/*
 * Maps a register-by-certificate response to a RegisterByCertResult. CanMap accepts 200, 403, 400
 * and 503. Map treats 200 as success with a RegisterByCertResponse body and every other code as an
 * error.
 */
using System.Security.Cryptography.X509Certificates;
using Vostok.Clusterclient.Core.Model;
using Portal.Auth;
using Portal.ClientEx.Auth.Results;
using Portal.Common;

namespace Portal.ClientEx.Auth.Mappers;

internal class RegisterByCertResponseMapper : IResponseMapper<RegisterByCertResult>
{
    public bool CanMap(Response response)
    {
        return response.Code is ResponseCode.Ok or ResponseCode.Forbidden or ResponseCode.BadRequest ||
               response.Code == ResponseCode.ServiceUnavailable;
    }
    public RegisterByCertResult Map(Response response)
    {
        if (response.Code == ResponseCode.Ok)
        {
            return RegisterByCertResult.CreateSuccessful(
                JsonSerializer.Instance.Deserialize<RegisterByCertResponse>(response.Content.ToString()));
        }
        
        // A non-200 response may carry a JSON error body; an empty body yields an error with only the code.
        var responseErrorContent = response.HasContent
            ? JsonSerializer.Instance.Deserialize<RegisterByCertErrorResponse>(response.Content.ToString())
            : null;
        // This branch is also taken when the body deserializes to null. Here default means no
        // error status and no chain status.
        if (responseErrorContent == null)
            return RegisterByCertResult.CreateError(null, (int) response.Code, default, new List<string>(), default);
        // Null ErrorMessages are replaced by an empty list, and the aggregate certificate chain
        // status from the body is kept for callers.
        return RegisterByCertResult.CreateError(null, (int) response.Code, responseErrorContent.ErrorStatus, responseErrorContent.ErrorMessages ?? new List<string>(), responseErrorContent.AggregateChainStatus);
    }

    public static RegisterByCertResponseMapper Instance = new RegisterByCertResponseMapper();
}
