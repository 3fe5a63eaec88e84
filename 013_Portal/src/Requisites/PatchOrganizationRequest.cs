/*
 * Patch request for one organization: its id, plus the content and optional filter held by
 * PatchRequest.
 */
using System;
using Kontur.Rest.Filter;
using Portal.Common;

namespace Portal.Requisites
{
    public sealed class PatchOrganizationRequest : PatchRequest
    {
        public PatchOrganizationRequest(Guid organizationId, PatchContent content, IFilter filter = null)
            : base(content, filter)
        {
            OrganizationId = organizationId;
        }

        public Guid OrganizationId { get; }
    }
}
