/*
 * SenderConfiguration is the stored form of a sender configuration. It adds a deleted flag to the
 * shared base fields and, unlike the request types, accepts the obsolete set-password link.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
    public class SenderConfiguration : SenderConfigurationBase
    {
        public SenderConfiguration(
            string name,
            HashSet<string> customUniqueFields = null,
            List<string> allowedServices = null,
            string setPasswordRelationLink = null
        ) : base(name, customUniqueFields, allowedServices, setPasswordRelationLink) { }

        /// <summary>
        /// Matches the IgnoreDeletedConfigurations filter in GetSenderConfigurationsRequest.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
