/*
 * Requisites snapshot whose EntityId hides the base Guid with a RepresentativeId.
 */
using Portal.Requisites;

namespace Portal.DataModel.Requisites.Entities
{
    public class RepresentativeSnapshot : RequisitesSnapshot
    {
        public new RepresentativeId EntityId { get; set; }
    }
}
