/*
 * Turns an HTTP response from certificate authentication into an AuthByCertResult. CanMap accepts
 * six status codes, and Map does not check them again. On Ok, Map reads the body as a success
 * payload. On any other code it reads an error payload and picks the result kind from the HTTP
 * code and the error code together.
 */
using System;
using System.Collections.Generic;
using Portal.Auth;
using Portal.ClientEx.Auth.Results;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    internal class AuthByCertResponseMapper : IResponseMapper<AuthByCertResult>
    {
        /// <summary>
        /// The mapper keeps no state, so this one shared object can serve every call.
        /// </summary>
        public static AuthByCertResponseMapper Instance = new AuthByCertResponseMapper();

        public bool CanMap(Response response)
        {
            switch (response.Code)
            {
                case ResponseCode.Ok:
                case ResponseCode.Forbidden:
                case ResponseCode.NotFound:
                case ResponseCode.BadRequest:
                case ResponseCode.ServiceUnavailable:
                case ResponseCode.NotAcceptable:
                    return true;
            }
            return false;
        }

        public AuthByCertResult Map(Response response)
        {
            if (response.Code == ResponseCode.Ok)
                return AuthByCertResult.CreateSuccessful(JsonSerializer.Instance.Deserialize<AuthByCertResponse>(response.Content.ToString()));

            var err = JsonSerializer.Instance.Deserialize<AuthByCertErrorResponse>(response.Content.ToString());
            // An empty body (e.g. a proxy's 503) deserializes to null and carries no code.
            if (err == null)
                return AuthByCertResult.CreateServiceError((int)response.Code, ErrorStatus.UnknownError, new List<string>());
            // A server message, when present, becomes the only validation message. A null message
            // gives an empty list rather than a list that holds null.
            var validationMessages = err.Message != null ? new List<string> {err.Message} : new List<string>();
            // Both the HTTP code and the error code must match. A Forbidden with
            // UntrustedHeuristic, for example, falls through to the generic mapping below.
            if (response.Code == ResponseCode.Forbidden && err.Code == AuthByCertError.UntrustedCertificate)
                return AuthByCertResult.CreateUntrustedCert(new AuthByCertResponse {TrustedThumbprints = err.TrustedThumbprints}, ErrorStatus.UntrustedCertificate, validationMessages, err.AggregateChainStatus);
            if (response.Code == ResponseCode.BadRequest && err.Code == AuthByCertError.UntrustedHeuristic)
                return AuthByCertResult.CreateUntrustedHeuristic(new AuthByCertResponse {TrustedThumbprints = err.TrustedThumbprints}, ErrorStatus.UntrustedHeuristic, validationMessages, err.AggregateChainStatus);

            // The error code is matched to ErrorStatus by member name. An undefined
            // AuthByCertError value prints as a number, which TryParse accepts, and IsDefined then
            // rejects it unless ErrorStatus has that number.
            if (!Enum.TryParse(err.Code.ToString(), out ErrorStatus status) || !Enum.IsDefined(typeof(ErrorStatus), status))
            {
                status = ErrorStatus.UnknownError;
            }

            // UserNotFound is set directly and overrides whatever the name-based lookup gave.
            if (err.Code == AuthByCertError.UserNotFound)
            {
                status = ErrorStatus.UserNotFound;
            }

            return AuthByCertResult.CreateServiceError((int)response.Code, status, validationMessages, err.AggregateChainStatus);
        }
    }
}
