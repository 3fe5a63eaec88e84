/*
 * Gives a principal together with counts of its permissions and role assignments.
 */
namespace Portal.DataModel.CerberusV2
{
    public class PrincipalWithRightsCount
    {
        public PrincipalInfo Principal { get; set; }

        public int PermissionsCount { get; set; }

        public int AssignmentsCount { get; set; }
    }
}
