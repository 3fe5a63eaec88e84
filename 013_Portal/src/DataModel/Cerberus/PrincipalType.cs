/*
 * Principal kinds, Unknown = 0 through ServiceCenterEmployee = 10, all explicitly numbered.
 */
namespace Portal.DataModel.Cerberus
{
	public enum PrincipalType
	{
		Unknown = 0,
		User = 1,
		Application = 2,
		KonturEmployee = 3,
		UsersGroup = 4,
		PandoraRole = 5,
		Partner = 6,
		ServiceCenter = 7,
		PandoraUser = 8,
		PandoraApplication = 9,
		ServiceCenterEmployee = 10
	}
}
