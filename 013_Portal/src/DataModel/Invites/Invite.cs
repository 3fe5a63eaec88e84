/*
 * Invite is the stored state of one invite: its status and type, who created, edited or cancelled
 * it, the target login or phone, dates, and delivery settings. The copy constructor builds an
 * independent copy of the mutable parts, so a changed copy does not affect the source.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Portal.DataModel.Invites
{
	public class Invite
	{
        public Invite() //note: empty constructor is needed for deserialize json methods
        {
        }

        /// <summary>
        /// Value and string fields are assigned directly. The dictionary and UserConfiguration get
        /// fresh instances, so later changes to them in the copy do not reach the source.
        /// </summary>
        public Invite(Invite source)
        {
            Id = source.Id;
            Type = source.Type;
            Status = source.Status;
            
            CreatedByService = source.CreatedByService;
            CreatedByUser = source.CreatedByUser;
            EditedByService = source.EditedByService;
            EditedByUser = source.EditedByUser;
            
            UserExistence = source.UserExistence;
            Login = source.Login;
            Phone = source.Phone;
            
            CreationDate = source.CreationDate;
            ExpirationDate = source.ExpirationDate;
            
            BackUrl = source.BackUrl;
            EmailInviteType = source.EmailInviteType;
            SsoAuthProviderId = source.SsoAuthProviderId;

            // A new Dictionary with the same entries; a null source stays null.
            InviteRequisites = source.InviteRequisites == null ? null : new Dictionary<string, string>(source.InviteRequisites);
            // Uses UserConfiguration's copy constructor, which also folds ShouldSetPassword into
            // NeedUpregistration.
            UserConfiguration = source.UserConfiguration == null ? null : new UserConfiguration(source.UserConfiguration);
            SenderConfigurationName = source.SenderConfigurationName;
            LinkBehavior = source.LinkBehavior;

            // An empty string becomes null, so "" and null both read as not cancelled by a
            // service.
            CancelledByService = string.IsNullOrEmpty(source.CancelledByService) ? null : source.CancelledByService;
        }

        public Guid Id { get; set; }
 
        /// <summary>
        /// StringEnumConverter writes these enums by name, unlike the integer form used by the
        /// Heracles bill types.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public InviteStatus Status { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public InviteType Type { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public UserExistenceStatus UserExistence { get; set; }
        public string Login { get; set; }
        public string Phone { get; set; }
        public string SenderConfigurationName { get; set; }
        public string BackUrl { get; set; }
        
        #nullable enable
        /// <summary>
        /// Defaults to "usual", the same value the create requests send by default.
        /// </summary>
        public string EmailInviteType { get; set; } = "usual";
        
        public string? SsoAuthProviderId { get; set; }
        #nullable disable
        
        public Dictionary<string, string> InviteRequisites { get; set; }
        public UserConfiguration UserConfiguration { get; set; }
        public LinkBehavior LinkBehavior { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime ExpirationDate { get; set; }

        public string CreatedByService { get; set; }
        public string EditedByService { get; set; }
        public string CancelledByService { get; set; }
        
        public Guid CreatedByUser { get; set; }
        public Guid EditedByUser { get; set; }
        /// <summary>
        /// Nullable, while CreatedByUser and EditedByUser are not.
        /// </summary>
        public Guid? CancelledByUser { get; set; }
    }
}
