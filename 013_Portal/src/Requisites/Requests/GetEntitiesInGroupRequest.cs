/*
 * Base for listing a group's members, with an optional deleted-entity flag.
 */
using System;

namespace Portal.Requisites.Requests
{
    public abstract class GetEntitiesInGroupRequest
    {
        public Guid GroupId { get; set; }
        public bool? IgnoreDeletedFlag { get; set; }
    }
}
