/*
 * Holds the outcome of certificate authentication. The OperationResult base carries the status,
 * HTTP code, service error status and messages, and this class adds the service response and the
 * aggregate X509 chain status. The private constructor forces creation through the static methods,
 * each fixing a status and code pair. AuthByCertResultFactory exposes two of them through
 * IResultFactory, so generic sending code can build error results of this type.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Portal.Auth;
using Portal.Common;

namespace Portal.ClientEx.Auth.Results;

public sealed class AuthByCertResult : OperationResult
{
    /// <summary>
    /// Null on results from CreateError and CreateServiceError.
    /// </summary>
    public AuthByCertResponse Response;
    /// <summary>
    /// NoError on success, and null when an error factory is given none.
    /// </summary>
    public X509ChainStatusFlags? AggregateChainStatus;

    private AuthByCertResult(
        OperationStatus status,
        int? serviceResponseCode,
        ErrorStatus? serviceErrorStatus,
        IList<string>? serviceErrorMessages,
        X509ChainStatusFlags? aggregateChainStatus,
        AuthByCertResponse? response = null)
        : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
    {
        Response = response;
        AggregateChainStatus = aggregateChainStatus;
    }

    public static AuthByCertResult CreateSuccessful(AuthByCertResponse response)
    {
        return new AuthByCertResult(
            OperationStatus.Success,
            (int?) HttpStatusCode.OK,
            null,
            null,
            X509ChainStatusFlags.NoError,
            response);
    }

    /// <summary>
    /// Rejected certificate: ServiceError with code 403, keeping the response body alongside the
    /// chain status.
    /// </summary>
    public static AuthByCertResult CreateUntrustedCert(
        AuthByCertResponse response,
        ErrorStatus? errorStatus,
        IList<string> serviceErrorMessages,
        X509ChainStatusFlags? aggregateChainStatus)
    {
        return new AuthByCertResult(
            OperationStatus.ServiceError,
            (int?) HttpStatusCode.Forbidden,
            errorStatus,
            serviceErrorMessages,
            aggregateChainStatus,
            response);
    }
    
    /// <summary>
    /// Same shape as the untrusted-certificate case, but with code 400.
    /// </summary>
    public static AuthByCertResult CreateUntrustedHeuristic(
        AuthByCertResponse response,
        ErrorStatus? errorStatus,
        IList<string> serviceErrorMessages,
        X509ChainStatusFlags? aggregateChainStatus)
    {
        return new AuthByCertResult(
            OperationStatus.ServiceError,
            (int?) HttpStatusCode.BadRequest,
            errorStatus,
            serviceErrorMessages,
            aggregateChainStatus,
            response);
    }
    
    /// <summary>
    /// For failures without a usable service body: no error status, messages, chain status or
    /// response.
    /// </summary>
    public static AuthByCertResult CreateError(OperationStatus status, int? responseCode = null)
    {
        return new AuthByCertResult(
            status, 
            responseCode, 
            null,
            null,
            null);
    }

    /// <summary>
    /// The chain status is optional here, and the generic factory below always leaves it null.
    /// </summary>
    public static AuthByCertResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages, X509ChainStatusFlags? aggregateChainStatus = null)
    {
        return new AuthByCertResult(
            OperationStatus.ServiceError, 
            responseCode, 
            errorStatus,
            errorMessages,
            aggregateChainStatus);
    }
}

internal class AuthByCertResultFactory : IResultFactory<AuthByCertResult>
{
    public AuthByCertResult CreateError(OperationStatus status, int? responseCode = null)
    {
        return AuthByCertResult.CreateError(status, responseCode);
    }

    public AuthByCertResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
    {
        return AuthByCertResult.CreateServiceError(responseCode, errorStatus, errorMessages);
    }

    public static AuthByCertResultFactory Instance = new AuthByCertResultFactory();
}
