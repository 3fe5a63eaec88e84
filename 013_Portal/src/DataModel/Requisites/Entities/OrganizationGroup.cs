/*
 * Organization group built from an id and requisites; it adds nothing to Group.
 */
using System;
using Portal.Requisites;

namespace Portal.DataModel.Requisites.Entities
{
    internal class OrganizationGroup : Group
    {
        public OrganizationGroup(Guid id, Portal.Requisites.Requisites requisites) : base(id, requisites)
        {
        }
    }
}
