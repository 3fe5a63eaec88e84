/*
 * CreateInviteErrorResponse extends ErrorResponse with the ids of existing invites that conflict
 * with the one requested.
 */
using System;
using System.Collections.Generic;
using Portal.Common;

namespace Portal.DataModel.Invites
{
	public class CreateInviteErrorResponse : ErrorResponse
	{
		public IList<Guid> ConflictedInvitesIds { get; set; }
	}
}
