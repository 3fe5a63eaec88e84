/*
 * CreateSenderConfigurationRequest builds a new sender configuration. It passes null for the
 * obsolete set-password link, and the base turns null sets or lists into empty ones.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
    public class CreateSenderConfigurationRequest : SenderConfigurationBase
    {
        public CreateSenderConfigurationRequest(
            string name,
            HashSet<string> customUniqueFields = null,
            List<string> allowedServices = null
        ) : base(name, customUniqueFields, allowedServices, null) { }
    }
}
