/*
 * GetUserInviteLinksRequest asks for the links of the invites whose ids are listed.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
    public class GetUserInviteLinksRequest
    {
        public List<Guid> InviteIds { get; set; }
    }
}
