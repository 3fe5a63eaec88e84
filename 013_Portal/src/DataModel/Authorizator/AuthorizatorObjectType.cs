/*
 * Kinds of object for access checks, implicitly numbered from Unknown = 0.
 */
namespace Portal.DataModel.Authorizator
{
	public enum AuthorizatorObjectType
	{
		Unknown,
		User,
		Organization,
		UserGroup,
		OrganizationGroup,
		TestType,
		RestrictedRequisitesGroup
	}
}
