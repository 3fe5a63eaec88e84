/*
 * Holds the outcome of TOTP authentication: the base OperationResult status data plus an optional
 * session and credential guard info, both read-only after construction. Results are built only
 * through the static methods. AuthByTotpResultFactory adapts two of them to IResultFactory for
 * generic error paths.
 */
using Portal.Auth;
using Portal.Common;

namespace Portal.ClientEx.Auth.Results;

public sealed class AuthByTotpResult : OperationResult
{
    /// <summary>
    /// Set only by CreateSuccessful or the detailed CreateError overload.
    /// </summary>
    public SessionResponse? Response { get; }
    public CredentialGuardInfo? CredentialGuardInfo { get; }

    private AuthByTotpResult(
        OperationStatus status,
        int? serviceResponseCode,
        ErrorStatus? serviceErrorStatus,
        IList<string>? serviceErrorMessages,
        CredentialGuardInfo? credentialGuardInfo,
        SessionResponse? response = null)
        : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
    {
        Response = response;
        CredentialGuardInfo = credentialGuardInfo;
    }

    public static AuthByTotpResult CreateSuccessful(SessionResponse response)
    {
        return new AuthByTotpResult(
            OperationStatus.Success,
            200,
            null,
            null,
            null,
            response);
    }
    
    /// <summary>
    /// Used by the response mapper. It always gives ServiceError, with the raw HTTP code plus the
    /// optional error status and credential guard info taken from the error body.
    /// </summary>
    public static AuthByTotpResult CreateError(
        SessionResponse? response,
        int statusCode,
        ErrorStatus? errorStatus,
        IList<string> serviceErrorMessages,
        CredentialGuardInfo? credentialGuardInfo)
    {
        return new AuthByTotpResult(
            OperationStatus.ServiceError,
            statusCode,
            errorStatus,
            serviceErrorMessages,
            credentialGuardInfo,
            response);
    }

    /// <summary>
    /// Overload for failures with no service body. Unlike the one above, it takes an
    /// OperationStatus, so the status is not forced to ServiceError.
    /// </summary>
    public static AuthByTotpResult CreateError(OperationStatus status, int? responseCode = null)
        => new AuthByTotpResult(
            status, 
            responseCode,
            null,
            null,
            null);

    /// <summary>
    /// Carries no credential guard info and no session.
    /// </summary>
    public static AuthByTotpResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        => new AuthByTotpResult(
            OperationStatus.ServiceError, 
            responseCode, 
            errorStatus,
            errorMessages,
            null);
}

internal class AuthByTotpResultFactory : IResultFactory<AuthByTotpResult>
{
    public AuthByTotpResult CreateError(OperationStatus status, int? responseCode = null)
        => AuthByTotpResult.CreateError(status, responseCode);

    public AuthByTotpResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        => AuthByTotpResult.CreateServiceError(responseCode, errorStatus, errorMessages);

    public static readonly AuthByTotpResultFactory Instance = new AuthByTotpResultFactory();
}
