/*
 * Builds, without sending, the HTTP requests for the organization part of the requisites API. Each
 * public method picks a verb and a path from RequisitesPaths, then passes the optional session id
 * to the shared builder factory. It adds query options through the RequestBuilderExtensions
 * setters, sets an optional body and returns the result of Build. Organization ids go into the
 * path; filters, field lists and the ignore flags go into the query string; requisites, patch
 * content, append and remove models, merge rules and batch ids go into the body. Apart from the
 * builder factory field, the class keeps no state.
 */
using System;
using Portal.Common;
using Portal.Requisites.Requests;
using Vostok.Clusterclient.Core.Model;
using Portal.DataModel.Requisites.Requests.Append;
using Portal.DataModel.Requisites.Requests.Remove;
using PatchOrganizationRequest = Portal.Requisites.PatchOrganizationRequest;

namespace Portal.Requisites
{
    /// <summary>
    /// Soft delete is HTTP DELETE on the organization path. Permanent deletion, restore, append,
    /// remove, merge and merge check are POSTs to that path plus "/deletePermanently", "/restore",
    /// "/append", "/remove", "/merge" or "/merge/check". Merge and its check build the same body
    /// from the same fields and differ only in the suffix; the primary organization id goes into
    /// the path and the secondary one into the body. The search path is a literal equal to
    /// RequisitesPaths.AllOrganizations, so editing that constant does not change it. The alias
    /// above binds the PatchOrganizationRequest parameter type to
    /// Portal.Requisites.PatchOrganizationRequest.
    /// </summary>
    internal class OrganizationsRequestFactory
    {
        /// <summary>
        /// Every method builds through this one factory. Create wraps the requisites as {
        /// Requisites }, while patch sends request.Content itself as the body, with the filter in
        /// the query. Search defaults ignoreDeletedFlag to false, which is not null, so the
        /// ignoredeleted parameter is sent unless the caller passes null explicitly. Get and batch
        /// get add ignoredeleted and ignorealias only when those flags are non-null. Batch get
        /// sends { Ids } in the body and the filter and fields in the query.
        /// </summary>
        private readonly RequestBuilderFactory builderFactory;

        /// <summary>
        /// The authentication provider is used only to create the builder factory and is not
        /// stored.
        /// </summary>
        public OrganizationsRequestFactory(IAuthenticationProvider authenticationProvider) 
            => builderFactory = new RequestBuilderFactory(authenticationProvider);

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request CreateOrganizationRequest(Organization organization, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Put, RequisitesPaths.Organization(organization.Id), sessionId)
                .SetBody(new { organization.Requisites })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request GetOrganizationRequest(GetOrganizationRequest getOrgRequest, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.Organization(getOrgRequest.OrganizationId), sessionId)
                .SetIgnoreDeletionFlag(getOrgRequest.IgnoreDeletedFlag)
                .SetIgnoreAliasFlag(getOrgRequest.IgnoreAliasHandling)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request SearchOrganizationsRequest(SearchRequest searchRequest, bool? ignoreDeletedFlag = false, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, "requisites/v1.6/organizations", sessionId)
                .SetSearchRequest(searchRequest)
                .SetIgnoreDeletionFlag(ignoreDeletedFlag)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request PatchOrganizationRequest(PatchOrganizationRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Patch, RequisitesPaths.Organization(request.OrganizationId), sessionId)
                .SetFilter(request.Filter)
                .SetBody(request.Content)
                .Build();

        /// <param name="request">
        ///         Модель для метода append
        ///         Подробнее в документации v1.7
        /// </param>
        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request AppendToOrganizationRequest(AppendToOrganizationRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.Organization(request.OrganizationId) + "/append", sessionId)
                .SetFilter(request.Filter)
                .SetBody(request.AppendRequest)
                .Build();

        /// <param name="request">
        ///         Модель для метода remove
        ///         Подробнее в документации v1.7
        /// </param>
        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request RemoveFromOrganizationRequest(RemoveFromOrganizationRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.Organization(request.OrganizationId) + "/remove", sessionId)
                .SetFilter(request.Filter)
                .SetBody(request.RemoveRequest)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request DeleteOrganizationRequest(Guid organizationId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Delete, RequisitesPaths.Organization(organizationId), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request DeleteOrganizationPermanentlyRequest(Guid organizationId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.Organization(organizationId) + "/deletePermanently", sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request RestoreOrganizationRequest(Guid organizationId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.Organization(organizationId) + "/restore", sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request MergeOrganizationsRequest(MergeOrganizationsRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.Organization(request.PrimaryOrganizationId) + "/merge", sessionId)
                .SetBody(new
                {
                    request.SecondaryOrganizationId,
                    OrganizationRules = request.OrganizationRules,
                    RepresentativeRules = request.RepresentativeRules
                })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request CheckMergeOrganizationsRequest(MergeOrganizationsRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.Organization(request.PrimaryOrganizationId) + "/merge/check", sessionId)
                .SetBody(new
                {
                    request.SecondaryOrganizationId,
                    OrganizationRules = request.OrganizationRules,
                    RepresentativeRules = request.RepresentativeRules
                })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request BatchGetOrganizationsRequest(BatchGetCustomizableRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.OrganizationsBatch, sessionId)
                .SetFilter(request.Filter)
                .SetFields(request.Fields)
                .SetIgnoreDeletionFlag(request.IgnoreDeletedFlag)
                .SetIgnoreAliasFlag(request.IgnoreAliasHandling)
                .SetBody(new { request.Ids })
                .Build();
    }
}
