/*
 * BatchCreateInviteByEmailSyncRequest creates many email invites in one call. Expiration, back
 * URL, user configuration, link behaviour and sender configuration are shared by the whole batch,
 * while each item adds its own login and requisites.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
    public class BatchCreateInviteByEmailSyncRequest
    {
        /// <summary>
        /// Starts UserConfiguration as an empty instance so callers can set its flags without a
        /// null check.
        /// </summary>
        public BatchCreateInviteByEmailSyncRequest()
        {
            UserConfiguration = new UserConfiguration();
        }
        
        public string EmailType { get; set; } = "usual";

        public TimeSpan Expiration { get; set; }

        public string BackUrl { get; set; }

        #nullable enable
        public string? SsoAuthProviderId { get; set; }
        #nullable disable

        public UserConfiguration UserConfiguration { get; set; }
        public LinkBehavior LinkBehavior { get; set; }
        
        public string SenderConfigurationName { get; set; }
        public string IpAddress { get; set; }

        /// <summary>
        /// Each item becomes one invite, and the settings above apply to all of them.
        /// </summary>
        public List<BatchCreateInviteByEmailSyncRequestItem> Items { get; set; }
    }
    
    public class BatchCreateInviteByEmailSyncRequestItem
    {
        public string Login { get; set; }
        public Dictionary<string, string> InviteRequisites { get; set; }
    }
}
