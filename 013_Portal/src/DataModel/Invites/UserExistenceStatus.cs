/*
 * User existence outcomes for an invite, NotAccepted = 0 through AlreadyExist = 2.
 */
namespace Portal.DataModel.Invites
{
	public enum UserExistenceStatus
	{
		NotAccepted	= 0,
		Created		= 1,
		AlreadyExist = 2
	}
}
