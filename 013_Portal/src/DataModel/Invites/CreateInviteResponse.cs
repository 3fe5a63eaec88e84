/*
 * CreateInviteResponse returns the id of the invite that was just created.
 */
using System;

namespace Portal.DataModel.Invites
{
	public class CreateInviteResponse
	{
		public Guid InviteId { get; set; }
	}
}
