/*
 * Pairs an entity's Guid with its requisites; derived snapshots hide this id.
 */
using System;

namespace Portal.DataModel.Requisites.Entities
{
    public class RequisitesSnapshot
    {
        public Guid EntityId { get; set; }
        public Portal.Requisites.Requisites Requisites { get; set; }
    }
}
