/*
 * Patch request for a representative, identified by the user id and organization id combined into
 * a RepresentativeId.
 */
using System;
using Kontur.Rest.Filter;
using Portal.Common;

namespace Portal.Requisites
{
    public sealed class PatchRepresentativeRequest : PatchRequest
    {
        public PatchRepresentativeRequest(Guid userId, Guid organizationId, PatchContent content, IFilter filter = null)
            : base(content, filter)
        {
            Id = new RepresentativeId(userId, organizationId);
        }

        public RepresentativeId Id { get; }
    }
}
