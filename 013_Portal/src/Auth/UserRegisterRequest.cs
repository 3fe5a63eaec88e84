using System;
using System.Collections.Generic;
using Portal.Common;
using Portal.DataModel.RequestBuilding;
using Portal.Requisites;

namespace Portal.Auth
{
    public class UserRegisterRequest
    {
        /// <param name="login">Логин или номер телефона</param>
        public UserRegisterRequest(string login, string password = null, Requisites.Requisites requisites = null,
            string emailTemplate = null, string from = null, string reply = null, string subject = null,
            string ipAddress = null, Guid? userId = null, string spamChannelId = null, string spamTemplateId = null,
            Dictionary<string, object> spamTemplateVariables = null, string sid = null, TimeSpan? linkTTL = null)
        {
            Login = login;
            Password = password;
            Requisites = requisites;
            EmailTemplate = emailTemplate;
            From = from;
            Reply = reply;
            Subject = subject;
            IpAddress = ipAddress;
            UserId = userId;
            ChannelId = spamChannelId;
            SpamTemplateId = spamTemplateId;
            SpamTemplateVariables = spamTemplateVariables;
            Sid = sid;
            LinkTTL = linkTTL;
        }

        /// <summary>
        /// Логин или номер телефона
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, "login", false)]
        public string Login { get; }

        [RequestParameterProperties(RequestVariableLocation.Body, "password", false)]
        public string Password { get; }

        [RequestParameterProperties(RequestVariableLocation.Body, "requisites", false)]
        public Requisites.Requisites Requisites { get; }

        public string EmailTemplate { get; }
        public string From { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, "channelId", false)]
        public string ChannelId { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, "linkTTL", false)]
        public TimeSpan? LinkTTL { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, "spamTemplateId", false)]
        public string SpamTemplateId { get; set; }


        [RequestParameterProperties(RequestVariableLocation.Body, "spamTemplateVariables", false)]
        public Dictionary<string, object> SpamTemplateVariables { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, "sid", false)]
        public string Sid { get; set; }

        public string Reply { get; set; }
        public string Subject { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, "ipAddress", false)]
        public string IpAddress { get; }

        [RequestParameterProperties(RequestVariableLocation.Body, "userId", false)]
        public Guid? UserId { get; }

        public string ToJson()
        {
#if TESTING
            return Common.JsonSerializer.Instance.Serialize(this);
#else
            return new Common.JsonSerializer(enableSspSigning: false, isServerSideUse: false).Serialize(this);
#endif
        }
    }
}
