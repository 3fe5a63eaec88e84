/*
 * Converts ClusterClient responses from a single invite creation into CreateInviteResult. Only 201
 * Created and 409 Conflict pass CanMap. Created is deserialized as CreateInviteResponse; Conflict
 * is deserialized as CreateInviteErrorResponse and turned into a service error that keeps the
 * conflicting invite ids.
 */
using System;

using Portal.Common;
using Portal.DataModel.Invites;

using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Invites
{
    public class CreateInviteResultMapper : IResponseMapper<CreateInviteResult>
    {
        public static readonly CreateInviteResultMapper Instance = new CreateInviteResultMapper();

        public bool CanMap(Response response)
        {
            return response.Code == ResponseCode.Created ||
                   response.Code == ResponseCode.Conflict;
        }

        public CreateInviteResult Map(Response response)
        {
            switch (response.Code)
            {
                case ResponseCode.Created:
                    {
                        var responseBody = JsonSerializer.Instance.Deserialize<CreateInviteResponse>(response.Content.ToMemoryStream());
                        // The status code is stored as its integer value, for example 201.
                        return CreateInviteResult.CreateSuccessful((int)response.Code, responseBody);
                    }
                case ResponseCode.Conflict:
                    {
                        var errorResponse = JsonSerializer.Instance.Deserialize<CreateInviteErrorResponse>(response.Content.ToMemoryStream());
                        // The same error body type as the batch mapper uses, so conflict details
                        // have one shape for single and batch creation.
                        return CreateInviteResult.CreateServiceError((int)response.Code, errorResponse.ErrorStatus, errorResponse.ErrorMessages, errorResponse.ConflictedInvitesIds);
                    }
                default:
                    // Any code outside the two accepted by CanMap throws here. CanMap must be
                    // checked before calling Map.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
