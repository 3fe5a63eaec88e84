/*
 * CreateInviteRequest describes a single invite by login (email). It carries its expiration, back
 * URL, optional notification template fields, requisites, user configuration and sender
 * configuration.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
    public class CreateInviteRequest
    {
        /// <summary>
        /// Starts UserConfiguration as an empty instance, so it is non-null unless a caller or
        /// deserializer sets it to null.
        /// </summary>
        public CreateInviteRequest()
        {
            UserConfiguration = new UserConfiguration();
        }

        public string Login { get; set; }
        /// <summary>
        /// Defaults to true, so a request that leaves this out is meant to send the invite at once.
        /// </summary>
        public bool SendImmediately { get; set; } = true;
        public TimeSpan Expiration { get; set; }
        public string BackUrl { get; set; }
        
        #nullable enable
        /// <summary>
        /// Defaults to "usual", the same default used by the batch request and by
        /// Invite.EmailInviteType.
        /// </summary>
        public string EmailType { get; set; } = "usual";

        public string? SsoAuthProviderId { get; set; }
        #nullable disable

        /// <summary>
        /// The channel, template id and variables go together to choose and fill the outgoing
        /// message.
        /// </summary>
        public string SpamChannelId { get; set; }
        public string SpamTemplateId { get; set; }
        public Dictionary<string, string> SpamTemplateVariables { get; set; }

        public Dictionary<string, string> InviteRequisites { get; set; }
        public UserConfiguration UserConfiguration { get; set; }
        public LinkBehavior LinkBehavior { get; set; }

        public string SenderConfigurationName { get; set; }
        public string IpAddress { get; set; }
    }
}
