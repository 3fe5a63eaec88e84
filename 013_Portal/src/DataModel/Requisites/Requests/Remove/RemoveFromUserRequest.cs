/*
 * Aims a removal at one user's requisites, together with a filter expression.
 */
using System;
using Kontur.Rest.Filter;

namespace Portal.DataModel.Requisites.Requests.Remove
{
    public class RemoveFromUserRequest
    {
        public Guid UserId { get; set; }
        public RemoveRequest RemoveRequest { get; set; }
        public IFilter Filter { get; set; }
    }
}
