/*
 * Subject identity holding a portal user Guid, read-only after construction, with Type fixed to
 * IdentityType.PortalUserId.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class PortalUserIdentity : ISubjectIdentity
    {
        public PortalUserIdentity(Guid userId)
        {
            UserId = userId;
        }

        public Guid UserId { get; }

        public IdentityType Type => IdentityType.PortalUserId;
    }
}
