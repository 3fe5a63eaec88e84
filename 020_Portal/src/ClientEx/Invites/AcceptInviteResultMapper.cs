/*
 * Turns a 302 Redirect response into a successful string result that carries the Location header,
 * and maps no other status code.
 */
using System;
using System.Net;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Invites
{
    public class AcceptInviteResultMapper : IResponseMapper<OperationResult<string>>
    {
        public static readonly AcceptInviteResultMapper Instance = new AcceptInviteResultMapper();

        public bool CanMap(Response response)
        {
            return response.Code == (ResponseCode) HttpStatusCode.Redirect;
        }

        public OperationResult<string> Map(Response response)
        {
            switch (response.Code)
            {
                case (ResponseCode) HttpStatusCode.Redirect:
                    // The payload is the redirect target. For example, a 302 with Location "/next"
                    // yields a successful result with code 302 and value "/next".
                    return OperationResult<string>.CreateSuccessful((int) response.Code, response.Headers.Location);
                default:
                    // Any code other than 302 throws here, since CanMap accepts only 302; a caller
                    // that checks CanMap first never reaches this branch.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
