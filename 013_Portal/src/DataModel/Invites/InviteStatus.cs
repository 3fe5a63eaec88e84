/*
 * Invite states; Sent = 4 comes after Expired despite order.
 */
namespace Portal.DataModel.Invites
{
	public enum InviteStatus
	{
		Created = 0,
		Accepted = 1,
		Canceled = 2,
		Expired = 3,
		Sent = 4,
		Processed = 5,
		Declined = 6
	}
}
