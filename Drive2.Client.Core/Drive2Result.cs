/*
 * Besides the value or error, a result carries the response code and headers. IsError depends only
 * on whether an error is set, so a success built with a null value still counts as successful. Map
 * and SelectMany let results chain in LINQ query syntax: an error passes through unchanged and
 * skips later steps.
 */
using System;
using Vostok.Clusterclient.Core.Model;

namespace Drive2.Client.Core
{
    /// <summary>
    /// Either the parsed answer of a successful request or the error the service returned.
    /// </summary>
    public class Drive2Result<T>
    {
        private readonly T okResult;

        public Drive2Result(ResponseCode responseCode, T okResult, Headers headers)
        {
            ResponseCode = responseCode;
            this.okResult = okResult;
            Headers = headers;
        }

        public Drive2Result(ResponseCode responseCode, DriveError errorResult, Headers headers)
        {
            ResponseCode = responseCode;
            ErrorResult = errorResult ?? throw new ArgumentNullException(nameof(errorResult));
            Headers = headers;
        }

        /// <summary>
        /// Used for failures that got no response: the code is cast straight from DriveError.Code,
        /// for example 0 when there was none, and the headers are empty.
        /// </summary>
        public Drive2Result(DriveError errorResult)
            : this((ResponseCode) errorResult.Code, errorResult, Headers.Empty)
        {
        }

        public ResponseCode ResponseCode { get; }

        public Headers Headers { get; }

        public DriveError ErrorResult { get; }

        public bool IsError => ErrorResult != null;

        public bool IsSuccessful => !IsError;

        /// <summary>
        /// Throws <see cref="Drive2ClientException"/> on an error result.
        /// </summary>
        public T OkResult => IsError ? throw new Drive2ClientException(ErrorResult.ToString()) : okResult;

        public Drive2Result<T> EnsureSuccess()
        {
            if (IsError)
                throw new Drive2ClientException(ErrorResult.ToString());
            return this;
        }

        public Drive2Result<TOut> Map<TOut>(Func<T, TOut> map) =>
            IsError ? new Drive2Result<TOut>(ResponseCode, ErrorResult, Headers) : new Drive2Result<TOut>(ResponseCode, map(okResult), Headers);

        public Drive2Result<TResult> SelectMany<TOther, TResult>(Func<T, Drive2Result<TOther>> bind, Func<T, TOther, TResult> select)
        {
            if (IsError)
                return new Drive2Result<TResult>(ResponseCode, ErrorResult, Headers);
            // bind runs only after this result succeeded, and its result decides the outcome and
            // the headers. Example: an ok first request followed by a NotFound second request
            // yields NotFound with the second request's code and headers.
            var other = bind(okResult);
            return other.IsError
                ? new Drive2Result<TResult>(other.ResponseCode, other.ErrorResult, other.Headers)
                : new Drive2Result<TResult>(other.ResponseCode, select(okResult, other.okResult), other.Headers);
        }
    }
}
