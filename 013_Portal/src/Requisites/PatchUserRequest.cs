/*
 * Patch request for one user, identified by its id, with content and an optional filter.
 */
using System;
using Kontur.Rest.Filter;
using Portal.Common;

namespace Portal.Requisites
{
    public sealed class PatchUserRequest : PatchRequest
    {
        public PatchUserRequest(Guid userId, PatchContent content, IFilter filter = null) : base(content, filter)
        {
            UserId = userId;
        }

        public Guid UserId { get; }
    }
}
