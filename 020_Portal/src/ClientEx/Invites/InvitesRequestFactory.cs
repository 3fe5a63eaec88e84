/*
 * Builds ClusterClient requests for the invites service. Each method picks an HTTP method and an
 * InvitesPaths path, adds a session id, a body or query parameters through a RequestBuilderFactory
 * made from the auth provider, and then calls Build. Most calls carry the caller's session id.
 * Accept, complete and decline pass null explicitly, and MarkInviteAsProcessed uses the builder
 * without a session id. Some bodies are anonymous objects that copy only selected fields, because
 * the invite id already travels in the path.
 */
using System;

using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Invites;

namespace Portal.ClientEx.Invites
{
    internal class InvitesRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public InvitesRequestFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        public Vostok.Clusterclient.Core.Model.Request CreateInvite(CreateInviteRequest request, string sessionId)
        {
            // A PUT on the same path that SearchInvites reads with GET. The whole request object
            // is the body.
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("PUT", InvitesPaths.CreateInviteByEmailPath, sessionId)
                .SetBody(request);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request CreateInviteByPhone(CreateInviteByPhoneRequest request, string sessionId)
        {
            // Phone invites use POST on their own path, unlike the PUT used for email creation.
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("POST", InvitesPaths.CreateInviteByPhonePath, sessionId)
                .SetBody(request);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request BatchCreateInviteByEmailSync(BatchCreateInviteByEmailSyncRequest request, string sessionId)
        {
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("POST", InvitesPaths.BatchCreateInviteByEmailSync, sessionId)
                .SetBody(request);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request GetInvite(Guid id, string sessionId)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("GET", InvitesPaths.GetInvitePath(id), sessionId);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request GetInviteLinks(GetUserInviteLinksRequest request, string sessionId)
        {
            // The same build steps written as one chain: POST with the request as the body.
            return builderFactory.CreateRequestBuilderWithSessionId("POST", InvitesPaths.GetInviteLinksPath, sessionId).SetBody(request).Build();
        }

        public Vostok.Clusterclient.Core.Model.Request DeleteInvite(Guid id, string sessionId)
            => builderFactory.CreateRequestBuilderWithSessionId("DELETE", InvitesPaths.DeleteInvite(id), sessionId).Build();

        public Vostok.Clusterclient.Core.Model.Request CancelInvite(Guid id, string sessionId)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("POST", InvitesPaths.CancelInvitePath(id), sessionId);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request ResendInvite(Guid id, string sessionId)
        {
            // This overload sends no body; the overload below adds UpdateExpiration and IpAddress.
            var builder = builderFactory.CreateRequestBuilderWithSessionId("POST", InvitesPaths.ResendInvite(id), sessionId);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request ResendInvite(ResendInviteRequest request, string sessionId)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("POST", InvitesPaths.ResendInvite(request.InviteId), sessionId);

            // The anonymous object copies only two fields. InviteId is left out of the body
            // because it is already in the path. Body member names come from the request
            // properties.
            return builder.SetBody(new
                    {
                        request.UpdateExpiration,
                        request.IpAddress
                    })
                .Build();
        }

        public Vostok.Clusterclient.Core.Model.Request PatchInviteContext(PatchInviteContextRequest request, string sessionId)
        {
            // Only the four patch fields go into the body, and the invite id goes into the path.
            // SendAfterPatch travels with the changes, so patching and resending are one call.
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("PATCH", InvitesPaths.PatchInviteContextPath(request.InviteId), sessionId)
                .SetBody(new
                {
                    request.Updates,
                    request.Deletes,
                    request.AttachmentsUpdates,
                    request.SendAfterPatch
                });
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request MarkInviteAsProcessed(Guid id)
        {
            // No session id is attached here, either from a caller or explicitly.
            var builder = builderFactory.CreateRequestBuilderWithoutSessionId("POST", InvitesPaths.MarkAsProcessed(id));
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request MarkAsAccepted(Guid id, string sessionId)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("POST", InvitesPaths.MarkAsAccepted(id), sessionId);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request AcceptInvite(
            string inviteKey,
            string forceBackUrl = null)
        {
            // The session-id builder is used with an explicit null rather than a caller session.
            // The "back" parameter is appended even when forceBackUrl is null; whether a null
            // value is dropped depends on AppendToQuery.
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("GET", InvitesPaths.AcceptInvitePath, givenSessionId: null)
                .AppendToQuery("invitekey", inviteKey)
                .AppendToQuery("back", forceBackUrl);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request CompleteInvite(
            string inviteKey,
            string forceBackUrl = null)
        {
            // The same query shape as AcceptInvite, aimed at the complete endpoint.
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("GET", InvitesPaths.CompleteInvitePath, givenSessionId: null)
                .AppendToQuery("invitekey", inviteKey)
                .AppendToQuery("back", forceBackUrl);
            return builder.Build();
        }
        
        public Vostok.Clusterclient.Core.Model.Request DeclineInvite(
            string inviteKey)
        {
            // Decline takes only the invite key and has no back URL.
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("GET", InvitesPaths.DeclineInvitePath, givenSessionId: null)
                .AppendToQuery("invitekey", inviteKey);
            return builder.Build();
        }

        public Vostok.Clusterclient.Core.Model.Request SearchInvites(SearchInvitesRequest request, string sessionId)
        {
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("GET", InvitesPaths.SearchInvitesPath, sessionId);

            // Skip and take are always sent, even when zero. The remaining filters are added only
            // when set.
            builder.AppendToQuery("skip", request.Skip);
            builder.AppendToQuery("take", request.Take);

            if (request.Filter != null)
                builder.AppendToQuery("filter", request.Filter.ToString());

            if (!String.IsNullOrEmpty(request.SortBy))
                builder.AppendToQuery("sort-by", request.SortBy);

            if (request.SortDirection != null)
                builder.AppendToQuery("sort-direction", request.SortDirection == SortDirection.Ascending ? "asc" : "desc");

            if (!String.IsNullOrEmpty(request.SenderConfigurationName))
                builder.AppendToQuery("sender", request.SenderConfigurationName);


            return builder.Build();
        }
    }
}
