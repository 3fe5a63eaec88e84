/*
 * Aims a removal at one organization's requisites, together with a filter expression.
 */
using System;
using Kontur.Rest.Filter;

namespace Portal.DataModel.Requisites.Requests.Remove
{
    public class RemoveFromOrganizationRequest
    {
        public Guid OrganizationId { get; set; }
        public RemoveRequest RemoveRequest { get; set; }
        public IFilter Filter { get; set; }
    }
}
