/*
 * Converts a Cerberus operations-check response into a CheckOperationsResult. A 200 body is
 * deserialized as the success payload. A 401 or 403 body is read with the same error payload type
 * the access-check mapper uses, and its status, messages and fix URL become a service error with
 * the HTTP code attached.
 */
using Portal.Common;
using Portal.DataModel.Cerberus;
using System;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class CheckOperationsResultMapper : IResponseMapper<CheckOperationsResult>
    {
        public CheckOperationsResultMapper()
        {
        }

        public bool CanMap(Response response)
        {
            return response.Code == ResponseCode.Ok
                   || response.Code == ResponseCode.Unauthorized
                   || response.Code == ResponseCode.Forbidden;
        }

        public CheckOperationsResult Map(Response response)
        {
            switch (response.Code)
            {
                case ResponseCode.Ok:

                    var responseObject = JsonSerializer.Instance.Deserialize<CheckOperationsResponse>(response.Content.ToMemoryStream());
                    return CheckOperationsResult.CreateSuccessful((int)response.Code, responseObject);

                case ResponseCode.Unauthorized:
                case ResponseCode.Forbidden:

                    var errorResponseObject = JsonSerializer.Instance.Deserialize<CheckAccessErrorResponse>(response.Content.ToMemoryStream());
                    return CheckOperationsResult.CreateServiceError(
                        (int)response.Code,
                        errorResponseObject.ErrorStatus,
                        errorResponseObject.ErrorMessages,
                        errorResponseObject.ErrorFixUrl
                    );

                // Any code outside 200, 401 and 403 throws ArgumentOutOfRangeException, so Map
                // relies on CanMap having been checked first.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The class keeps no state, so a single shared instance is enough.
        /// </summary>
        public static readonly CheckOperationsResultMapper Instance = new CheckOperationsResultMapper();
    }
}
