/*
 * Turns session operations into ready-to-send Request objects; sending is left to the caller. Each
 * method picks the HTTP verb and a path under the "sessions/" prefix, mostly versioned v5.20, then
 * adds the session id, query parameters, headers or a body. Most requests carry the session id
 * through CreateRequestBuilderWithSessionId. Batch delete and refresh are built without it, and
 * refresh sends the sid as a query parameter instead.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Portal.Auth;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Auth;
using Portal.Requisites;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Sessions
{
    internal class SessionsRequestFactory
    {
        /// <summary>
        /// The same authentication provider feeds the builder factory and the fallback sid used by
        /// RefreshSessionRequest.
        /// </summary>
        public SessionsRequestFactory(IAuthenticationProvider authProvider)
        {
            this.authProvider = authProvider;
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        public Request GetSessionStateRequest(string sessionId) =>
            builderFactory
                .CreateRequestBuilderWithSessionId(
                    "GET",
                    SessionsPrefix + "v5.20/sessions",
                    sessionId)
                .Build();

        public Request GetSessionCountRequest(string sessionId, IList<string> excludeTypes) =>
            builderFactory
                .CreateRequestBuilderWithSessionId(
                    "GET",
                    SessionsPrefix + "v5.20/sessions/siblings-count",
                    sessionId)
                .AppendToQueryMany("exclude-types", excludeTypes)
                .Build();

        public Request DeleteSessionRequest(string sessionId) =>
            builderFactory
                .CreateRequestBuilderWithSessionId(
                    "DELETE",
                    SessionsPrefix + "v5.20/sessions",
                    sessionId)
                .Build();

        /// <summary>
        /// bool.ToString() gives "True" or "False", so it is lowercased to send "true" or "false".
        /// The JSON Content-Type header is set even though no body is added.
        /// </summary>
        public Request DeleteAllSessionsRequest(
            string sessionId, bool exceptMe, IList<string> excludeTypes) =>
            builderFactory
                .CreateRequestBuilderWithSessionId(
                    "POST",
                    SessionsPrefix + "v5.20/sessions/delete-siblings",
                    sessionId)
                .AppendToQuery("exclude-me", exceptMe.ToString().ToLower())
                .AppendToQueryMany("exclude-types", excludeTypes)
                .AppendHeader("Content-Type", ContentTypeNames.Json)
                .Build();

        /// <summary>
        /// Same path and parameters as the overload above, plus the auth-modes taken from the
        /// request object.
        /// </summary>
        public Request DeleteAllSessionsRequest(DeleteAllSessionsRequest request) =>
            builderFactory
                .CreateRequestBuilderWithSessionId(
                    "POST",
                    SessionsPrefix + "v5.20/sessions/delete-siblings",
                    request.SessionId)
                .AppendToQuery("exclude-me", request.ExceptMe.ToString().ToLower())
                .AppendToQuery("auth-modes", request.AuthModes)
                .AppendToQueryMany("exclude-types", request.ExcludeTypes)
                .AppendHeader("Content-Type", ContentTypeNames.Json)
                .Build();

        /// <summary>
        /// Deletes by user, not by session: the path comes from AuthPaths for the given userId, and
        /// givenSessionId is only attached as the session id.
        /// </summary>
        public Request DeleteAllSessionsRequest(Guid userId, string givenSessionId, IList<string> excludeTypes) =>
            builderFactory
                .CreateRequestBuilderWithSessionId(
                    "DELETE",
                    SessionsPrefix + AuthPaths.DeleteAllSessionsByUser(userId),
                    givenSessionId)
                .AppendToQueryMany("exclude-types", excludeTypes)
                .Build();

        /// <summary>
        /// The whole request object is serialized as the body of a DELETE, and no session id is
        /// attached.
        /// </summary>
        public Request BatchDeleteSessionsRequest(
            DataModel.Auth.Requests.BatchDeleteSessionsRequest request) =>
            builderFactory
                .CreateRequestBuilderWithoutSessionId(
                    "DELETE",
                    SessionsPrefix + "v5.20/sessions/delete-batch")
                .SetBody(request)
                .Build();

        /// <summary>
        /// If request.Sid is null, the session id comes from the authentication provider. In either
        /// case it travels as the "auth.sid" query parameter, not through the session-id builder.
        /// </summary>
        public Request RefreshSessionRequest(RefreshSessionRequest request)
        {
            var sid = request.Sid ?? authProvider.GetSessionId();

            return builderFactory
                .CreateRequestBuilderWithoutSessionId(
                    "POST",
                    SessionsPrefix + "v5.20/sessions/refresh")
                .AppendToQuery<string>("auth.sid", sid)
                .AppendToQuery("refresh-token", request.RefreshToken)
                .AppendHeader("Content-Type", ContentTypeNames.Json)
                .Build();
        }

        public Request GetSessionWithRequisitesRequest(string sessionId) =>
            builderFactory
                .CreateRequestBuilderWithSessionId(
                    "GET",
                    SessionsPrefix + "v5.20/sessions/requisites",
                    sessionId)
                .Build();

        public Request PatchSessionRequisitesRequest(string sessionId, PatchContent patchContent) =>
            builderFactory
                .CreateRequestBuilderWithSessionId(
                    "PATCH",
                    SessionsPrefix + "v5.20/sessions/requisites",
                    sessionId)
                .SetBody(patchContent)
                .Build();

        /// <summary>
        /// Put in front of every path; for example, refresh goes to
        /// "sessions/v5.20/sessions/refresh".
        /// </summary>
        private const string SessionsPrefix = "sessions/";
        private readonly RequestBuilderFactory builderFactory;
        private readonly IAuthenticationProvider authProvider;
    }
}
