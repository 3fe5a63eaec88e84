/*
 * Aims an append at one user's requisites, together with a filter expression.
 */
using System;
using Kontur.Rest.Filter;

namespace Portal.DataModel.Requisites.Requests.Append
{
    public class AppendToUserRequest
    {
        public Guid UserId { get; set; }
        public AppendRequest AppendRequest { get; set; }
        public IFilter Filter { get; set; }
    }
}
