/*
 * Turns a service response into an operation result. A mapper that accepts the response wins;
 * otherwise a non-empty body is tried against three JSON error shapes in turn. Anything left over
 * becomes a generic unknown error that carries the status code.
 */
using System;
using System.Collections.Generic;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Auth
{
    internal class AuthServiceResponseHandler : IServiceResponseHandler
    {
        public TResult CreateResult<TResult>(Response response, IResultFactory<TResult> resultFactory, IResponseMapper<TResult> mapper)
            where TResult : OperationResult
        {
            if (mapper.CanMap(response))
            {
                return mapper.Map(response);
            }

            // An empty body skips every deserialisation attempt and goes straight to the generic
            // error.
            if (response.Content.Length > 0)
            {
                // This shape is taken only when ErrorMessage is non-empty, so a body that
                // deserialises but has no such message falls through to the next shape.
                if (JsonSerializer.Instance.TryDeserialize(response.Content.ToMemoryStream(), out AuthErrorResponse apiErrorResponse) && !string.IsNullOrEmpty(apiErrorResponse.ErrorMessage))
                {
                    // A missing or unrecognised code string falls back to UnknownError
                    // instead of failing.
                    if (!Enum.TryParse(apiErrorResponse.Code, out ErrorStatus errorStatus))
                    {
                        errorStatus = ErrorStatus.UnknownError;
                    }

                    return resultFactory.CreateServiceError((int)response.Code, errorStatus, new List<string> { apiErrorResponse.ErrorMessage });
                }

                if (JsonSerializer.Instance.TryDeserialize(response.Content.ToMemoryStream(), out ErrorResponse errorResponse) && errorResponse.ErrorMessages != null)
                {
                    return resultFactory.CreateServiceError((int)response.Code, errorResponse.ErrorStatus, errorResponse.ErrorMessages);
                }

                // This last shape has no content check, so any body it deserialises is reported
                // this way; a null Message gives an empty message list.
                if (JsonSerializer.Instance.TryDeserialize(response.Content.ToMemoryStream(), out AuthMessageErrorResponse messageErrorResponse))
                {
                    // Enum.TryParse also accepts a numeric string such as "3", which becomes that
                    // value even when ErrorStatus defines no member for it.
                    if (!Enum.TryParse(messageErrorResponse.Code, out ErrorStatus errorStatus))
                        errorStatus = ErrorStatus.UnknownError;

                    var messages = messageErrorResponse.Message == null
                        ? new List<string>()
                        : new List<string> { messageErrorResponse.Message };

                    return resultFactory.CreateServiceError((int)response.Code, errorStatus, messages);
                }
            }

            return resultFactory.CreateError(OperationStatus.UnknownError, (int)response.Code);
        }

        private class AuthErrorResponse
        {
            public string Code { get; set; }

            public string ErrorMessage { get; set; }
        }

        private class AuthMessageErrorResponse
        {
            public string Code { get; set; }

            public string Message { get; set; }
        }
    }
}
