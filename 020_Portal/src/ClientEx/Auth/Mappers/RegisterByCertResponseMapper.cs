using System.Security.Cryptography.X509Certificates;
using Vostok.Clusterclient.Core.Model;
using Portal.Auth;
using Portal.ClientEx.Auth.Results;
using Portal.Common;

namespace Portal.ClientEx.Auth.Mappers;

/// <summary>
/// Covers 200, 400, 403 and 503; every non-200 code is read as an error body.
/// </summary>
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
        
        // Unlike the one-time-code mapper there is no empty-body check, so a non-200 response must
        // carry a JSON body.
        var responseErrorContent =  JsonSerializer.Instance.Deserialize<RegisterByCertErrorResponse>(response.Content.ToString());
        return RegisterByCertResult.CreateError(null, (int) response.Code, responseErrorContent.ErrorStatus, responseErrorContent.ErrorMessages ?? new List<string>(), responseErrorContent.AggregateChainStatus);
    }

    public static RegisterByCertResponseMapper Instance = new RegisterByCertResponseMapper();
}
