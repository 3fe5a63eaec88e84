/*
 * Pairs one principal with the permissions granted to it.
 */
namespace Portal.DataModel.Cerberus.Entities
{
    public class GivenPrincipalPermissions
    {
        public PrincipalInfo Principal { get; set; }
        public Permissions Permissions { get; set; }
    }
}
