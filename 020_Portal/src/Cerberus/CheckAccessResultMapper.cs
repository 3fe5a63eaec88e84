/*
 * Turns a Cerberus access-check response into a CheckAccessResult. A 200 body becomes a successful
 * result, while a 401 or 403 body is read as an error payload whose status, messages and fix URL
 * become a service error; both keep the HTTP code.
 */
using Vostok.Clusterclient.Core.Model;
using Portal.Common;
using Portal.DataModel.Cerberus;
using System;

namespace Portal.Cerberus
{
    internal class CheckAccessResultMapper : IResponseMapper<CheckAccessResult>
    {
        public CheckAccessResultMapper()
        {
        }

        public bool CanMap(Response response)
        {
            return (response.Code == ResponseCode.Ok || response.Code == ResponseCode.Unauthorized || response.Code == ResponseCode.Forbidden);
        }

        /// <summary>
        /// Call this only after CanMap has returned true: any other code, such as 404 or 500,
        /// reaches the default branch and throws ArgumentOutOfRangeException.
        /// </summary>
        public CheckAccessResult Map(Response response)
        {
            switch (response.Code)
            {
                case ResponseCode.Ok:

                    var responseObject = JsonSerializer.Instance.Deserialize<CheckAccessResponse>(response.Content.ToMemoryStream());
                    return CheckAccessResult.CreateSuccessful((int)response.Code, responseObject);

                case ResponseCode.Unauthorized:
                case ResponseCode.Forbidden:

                    var errorResponseObject = JsonSerializer.Instance.Deserialize<CheckAccessErrorResponse>(response.Content.ToMemoryStream());
                    return CheckAccessResult.CreateServiceError(
                        (int)response.Code,
                        errorResponseObject.ErrorStatus,
                        errorResponseObject.ErrorMessages,
                        errorResponseObject.ErrorFixUrl
                    );

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The mapper has no instance fields, so one shared instance serves every caller.
        /// </summary>
        public static readonly CheckAccessResultMapper Instance = new CheckAccessResultMapper();
    }
}
