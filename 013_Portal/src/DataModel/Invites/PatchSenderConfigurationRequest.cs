/*
 * PatchSenderConfigurationRequest mirrors the create request. It passes null for the obsolete
 * link, and the base turns null sets or lists into empty ones.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
    public class PatchSenderConfigurationRequest : SenderConfigurationBase
    {
        public PatchSenderConfigurationRequest(
            string name,
            HashSet<string> customUniqueFields = null,
            List<string> allowedServices = null
        ) : base(name, customUniqueFields, allowedServices, null) { }
    }
}
