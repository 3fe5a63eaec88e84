/*
 * Aims an append at one organization's requisites, together with a filter expression.
 */
using System;
using Kontur.Rest.Filter;

namespace Portal.DataModel.Requisites.Requests.Append
{
    public class AppendToOrganizationRequest
    {
        public Guid OrganizationId { get; set; }
        public AppendRequest AppendRequest { get; set; }
        public IFilter Filter { get; set; }
    }
}
