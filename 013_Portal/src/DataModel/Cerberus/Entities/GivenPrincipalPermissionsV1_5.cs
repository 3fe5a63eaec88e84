/*
 * Internal pairing of a principal with permissions in the PermissionsV1_5 shape.
 */
namespace Portal.DataModel.Cerberus.Entities
{
    internal class GivenPrincipalPermissionsV1_5
    {
        public PrincipalInfo Principal { get; set; }
        public PermissionsV1_5 Permissions { get; set; }
    }
}
