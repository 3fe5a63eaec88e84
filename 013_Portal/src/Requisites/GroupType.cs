/*
 * Internal enum that tells user groups from organization groups.
 */
namespace Portal.Requisites
{
    enum GroupType
    {
        UsersGroup,
        OrganizationsGroup
    }
}
