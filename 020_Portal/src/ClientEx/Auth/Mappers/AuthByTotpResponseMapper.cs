/*
 * Turns an auth-by-TOTP HTTP response into an AuthByTotpResult. CanMap admits only 200 and 403.
 * Map reads a 200 body as a SessionResponse and any other code as an error body, so it relies on
 * CanMap having been checked first. The shared Instance holds no per-call state.
 */
using System.Security.Cryptography.X509Certificates;
using Vostok.Clusterclient.Core.Model;
using Portal.Auth;
using Portal.ClientEx.Auth.Results;
using Portal.Common;

namespace Portal.ClientEx.Auth.Mappers;

internal class AuthByTotpResponseMapper : IResponseMapper<AuthByTotpResult>
{
    private readonly ResponseCode[] responses = new[] {ResponseCode.Ok, ResponseCode.Forbidden};

    public bool CanMap(Response response) => responses.Contains(response.Code);
    
    public AuthByTotpResult Map(Response response)
    {
        if (response.Code == ResponseCode.Ok)
        {
            return AuthByTotpResult.CreateSuccessful(
                JsonSerializer.Instance.Deserialize<SessionResponse>(response.Content.ToString()));
        }

        // A 403 without a body would fail deserialization, so it becomes an UnknownError error
        // with a fixed message instead.
        if (!response.HasContent)
        {
            return AuthByTotpResult.CreateError(
                null,
                (int) response.Code,
                ErrorStatus.UnknownError,
                new List<string>{"Неизвестная ошибка при обработке ответа. Ответ не имел контента."},
                null);
        }
        
        var responseErrorContent = JsonSerializer.Instance.Deserialize<AuthByTotpErrorResponse>(response.Content.ToString());
        // Error results never carry a session. Missing ErrorMessages become an empty list, so
        // callers can iterate without a null check, and the credential guard info from the body is
        // passed through.
        return AuthByTotpResult.CreateError(
            null,
            (int) response.Code,
            responseErrorContent.ErrorStatus,
            responseErrorContent.ErrorMessages ?? new List<string>(),
            responseErrorContent.CredentialGuardInfo);
    }

    public static readonly AuthByTotpResponseMapper Instance = new AuthByTotpResponseMapper();
}
