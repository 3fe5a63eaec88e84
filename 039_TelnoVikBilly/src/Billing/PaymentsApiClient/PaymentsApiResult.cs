/*
 * Result types returned by the payments client: one carries only a status, and a typed one also
 * carries a value. Both count as successful only when HttpStatusCode is exactly 200, so every
 * other code, including 201 or 204, counts as failure. The Ok and Failure factories set the
 * fields, and EnsureSuccessful or EnsuredValue turn a failure into a thrown exception.
 */
using System;
using System.Net;

namespace TelnoVik.Billy.Billing.PaymentsApiClient;

public class PaymentsApiResult
{
    /// <summary>
    /// Private, so instances come only from Ok or Failure.
    /// </summary>
    private PaymentsApiResult()
    { }

    public bool Success => HttpStatusCode == HttpStatusCode.OK;

    public HttpStatusCode HttpStatusCode { get; set; }
    public string ErrorMessage { get; set; } = "";

    public static PaymentsApiResult Ok()
    {
        return new PaymentsApiResult
        {
            HttpStatusCode = HttpStatusCode.OK
        };
    }

    /// <summary>
    /// Returns this on success, so calls can be chained. Otherwise it throws a plain Exception
    /// carrying ErrorMessage.
    /// </summary>
    public PaymentsApiResult EnsureSuccessful()
    {
        if(!Success)
            throw new Exception(ErrorMessage);

        return this;
    }

    public static PaymentsApiResult Failure(HttpStatusCode httpStatus, string errorMessage)
    {
        return new PaymentsApiResult
        {
            HttpStatusCode = httpStatus,
            ErrorMessage = errorMessage
        };
    }
}

public class PaymentsApiResult<TResult>
{
    /// <summary>
    /// Set only by the three-argument Failure. When it is null, EnsuredValue throws a new Exception
    /// built from ErrorMessage instead.
    /// </summary>
    private Exception failureException;

    public PaymentsApiResult()
    {
        ErrorMessage = string.Empty;
    }

    public bool Success => HttpStatusCode == HttpStatusCode.OK;

    public HttpStatusCode HttpStatusCode { get; set; }
    public TResult Value { get; set; }
    public string ErrorMessage { get; set; }

    public TResult EnsuredValue
    {
        get
        {
            if(!Success)
                throw failureException ?? new Exception(ErrorMessage);
            return Value;
        }
    }

    public static PaymentsApiResult<TResult> Ok(TResult value)
    {
        return new PaymentsApiResult<TResult>
        {
            HttpStatusCode = HttpStatusCode.OK,
            Value = value
        };
    }

    /// <summary>
    /// Leaves failureException null and Value at its type's default.
    /// </summary>
    public static PaymentsApiResult<TResult> Failure(HttpStatusCode httpStatus, string errorMessage)
    {
        return new()
        {
            HttpStatusCode = httpStatus,
            ErrorMessage = errorMessage
        };
    }
    
    public static PaymentsApiResult<TResult> Failure(HttpStatusCode httpStatus, string errorMessage, Exception exception)
    {
        return new()
        {
            HttpStatusCode = httpStatus,
            ErrorMessage = errorMessage,
            failureException = exception
        };
    }
}
