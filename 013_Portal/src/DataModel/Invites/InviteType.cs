/*
 * Invite delivery channel, Email = 0 as default, Phone = 1.
 */
namespace Portal.DataModel.Invites
{
	public enum InviteType
	{
		Email = 0,
		Phone = 1
	}
}
