/*
 * Request for authenticating with an unconfirmed email: every member is settable and unchecked,
 * and SpamTemplateVariables maps names to arbitrary object values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.Auth
{
    public class AuthByUnconfirmedEmailRequest
    {
        public string Email { get; set; }

        public Guid UserId { get; set; }

        public string ChannelId { get; set; }

        public string TemplateId { get; set; }

        public Dictionary<string, object> SpamTemplateVariables { get; set; }

        [JsonProperty]
        public string IpAddress { get; set; }
    }
}
