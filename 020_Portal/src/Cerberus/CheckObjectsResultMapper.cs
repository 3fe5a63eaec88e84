/*
 * Maps a Cerberus object-check response to a CheckObjectsResult. A 200 body is deserialized as the
 * success payload, and a 401 or 403 body as an error payload. On both paths the HTTP code and the
 * constraints list are carried into the result.
 */
using System;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    public class CheckObjectsResultMapper : IResponseMapper<CheckObjectsResult>
    {
        public CheckObjectsResultMapper()
        {
        }

        public bool CanMap(Response response)
        {
            return response.Code == ResponseCode.Ok ||
                   response.Code == ResponseCode.Unauthorized ||
                   response.Code == ResponseCode.Forbidden;
        }

        public CheckObjectsResult Map(Response response)
        {
            switch (response.Code)
            {
                case ResponseCode.Ok:

                    // Constraints are read from the success payload and passed as their own
                    // argument, so the result gets them next to the payload they came from.
                    var responseObject = JsonSerializer.Instance.Deserialize<CheckObjectsResponseInternal>(response.Content.ToMemoryStream());

                    return CheckObjectsResult.CreateSuccessful((int)response.Code, responseObject, responseObject.Constraints);

                case ResponseCode.Unauthorized:
                case ResponseCode.Forbidden:

                    var errorResponseObject = JsonSerializer.Instance.Deserialize<CheckObjectsErrorResponse>(response.Content.ToMemoryStream());
                    return CheckObjectsResult.CreateServiceError(
                        (int)response.Code,
                        errorResponseObject.ErrorStatus,
                        errorResponseObject.ErrorMessages,
                        errorResponseObject.ErrorFixUrl,
                        errorResponseObject.Constraints
                    );

                // Codes other than 200, 401 and 403 throw ArgumentOutOfRangeException, so callers
                // must check CanMap before calling Map.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static readonly CheckObjectsResultMapper Instance = new CheckObjectsResultMapper();
    }
}
