/*
 * Holds the outcome of registration by certificate: the OperationResult base fields plus the
 * registration response and the aggregate X509 chain status, both public mutable fields. The
 * private constructor leaves creation to the static methods. RegisterByCertResponseMapper uses the
 * success and detailed error forms, and RegisterByCertResultFactory adapts the short error forms
 * to IResultFactory.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Portal.Auth;
using Portal.Common;

namespace Portal.ClientEx.Auth.Results;

public sealed class RegisterByCertResult : OperationResult
{
    public RegisterByCertResponse? Response;
    public X509ChainStatusFlags? AggregateChainStatus;

    private RegisterByCertResult(
        OperationStatus status,
        int? serviceResponseCode,
        ErrorStatus? serviceErrorStatus,
        IList<string>? serviceErrorMessages,
        X509ChainStatusFlags? aggregateChainStatus,
        RegisterByCertResponse? response = null)
        : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
    {
        Response = response;
        AggregateChainStatus = aggregateChainStatus;
    }

    public static RegisterByCertResult CreateSuccessful(RegisterByCertResponse response)
    {
        // Success fixes code 200 and chain status NoError, so on this path callers can test the
        // chain status without a null check.
        return new RegisterByCertResult(
            OperationStatus.Success,
            (int?) HttpStatusCode.OK,
            null,
            null,
            X509ChainStatusFlags.NoError,
            response);
    }

    /// <summary>
    /// Always ServiceError. The status code is whatever the response had, such as 403, 400 or 503
    /// from the mapper.
    /// </summary>
    public static RegisterByCertResult CreateError(
        RegisterByCertResponse? response,
        int statusCode,
        ErrorStatus? errorStatus,
        IList<string> serviceErrorMessages,
        X509ChainStatusFlags? aggregateChainStatus)
    {
        return new RegisterByCertResult(
            OperationStatus.ServiceError,
            statusCode,
            errorStatus,
            serviceErrorMessages,
            aggregateChainStatus,
            response);
    }

    /// <summary>
    /// No service detail at all: the status comes from the caller and every optional part is null.
    /// </summary>
    public static RegisterByCertResult CreateError(OperationStatus status, int? responseCode = null)
    {
        return new RegisterByCertResult(
            status, 
            responseCode, 
            null,
            null,
            null);
    }

    /// <summary>
    /// Has an error status and messages, but no chain status or response.
    /// </summary>
    public static RegisterByCertResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
    {
        return new RegisterByCertResult(
            OperationStatus.ServiceError, 
            responseCode, 
            errorStatus,
            errorMessages,
            null);
    }
}

internal class RegisterByCertResultFactory : IResultFactory<RegisterByCertResult>
{
    public RegisterByCertResult CreateError(OperationStatus status, int? responseCode = null)
    {
        return RegisterByCertResult.CreateError(status, responseCode);
    }

    public RegisterByCertResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
    {
        return RegisterByCertResult.CreateServiceError(responseCode, errorStatus, errorMessages);
    }

    public static RegisterByCertResultFactory Instance = new RegisterByCertResultFactory();
}
