/*
 * Subject identity for an application Guid, with Type fixed to IdentityType.ApplicationId; AppId
 * stays settable after construction.
 */
using System;

namespace Portal.DataModel.CerberusV2
{
    public class PortalApplicationIdentity : ISubjectIdentity
    {
        public PortalApplicationIdentity(Guid appId)
        {
            AppId = appId;
        }

        public Guid AppId { get; set; }

        public IdentityType Type => IdentityType.ApplicationId;
    }
}
