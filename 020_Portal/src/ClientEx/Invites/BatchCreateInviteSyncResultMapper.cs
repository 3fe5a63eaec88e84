/*
 * Maps raw ClusterClient responses from a batch invite call into BatchCreateInviteSyncResult.
 * CanMap accepts only 201 Created and 409 Conflict. Map deserializes the body as
 * BatchCreateInviteSyncResponse or as CreateInviteErrorResponse, depending on which of the two
 * codes arrived. Callers must check CanMap first, because any other code throws.
 */
using System;

using Portal.Common;
using Portal.DataModel.Invites;

using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Invites
{
    public class BatchCreateInviteSyncResultMapper : IResponseMapper<BatchCreateInviteSyncResult>
    {
        public static readonly BatchCreateInviteSyncResultMapper Instance = new BatchCreateInviteSyncResultMapper();

        public bool CanMap(Response response)
        {
            return response.Code == ResponseCode.Created ||
                   response.Code == ResponseCode.Conflict;
        }

        public BatchCreateInviteSyncResult Map(Response response)
        {
            switch (response.Code)
            {
                case ResponseCode.Created:
                    {
                        var responseBody = JsonSerializer.Instance.Deserialize<BatchCreateInviteSyncResponse>(response.Content.ToMemoryStream());
                        // The enum code is cast to its numeric value, so a Created response
                        // records 201.
                        return BatchCreateInviteSyncResult.CreateSuccessful((int)response.Code, responseBody);
                    }
                case ResponseCode.Conflict:
                    {
                        var errorResponse = JsonSerializer.Instance.Deserialize<CreateInviteErrorResponse>(response.Content.ToMemoryStream());
                        // A conflict becomes a ServiceError that carries the server's error
                        // status, messages and the ids of the invites that caused it.
                        return BatchCreateInviteSyncResult.CreateServiceError((int)response.Code, errorResponse.ErrorStatus, errorResponse.ErrorMessages, errorResponse.ConflictedInvitesIds);
                    }
                default:
                    // Reached only when Map is called for a code that CanMap rejects.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
