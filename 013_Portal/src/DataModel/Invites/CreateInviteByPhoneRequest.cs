/*
 * CreateInviteByPhoneRequest creates an invite sent by SMS to a phone number. SmsParameters
 * carries the template and its variables.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
	public class CreateInviteByPhoneRequest
	{
		public string Phone { get; set; }
		public TimeSpan Expiration { get; set; }
		public string BackUrl { get; set; }
		public SmsParameters SmsParameters { get; set; }
		public Dictionary<string, string> InviteRequisites { get; set; }
		/// <summary>
		/// No constructor sets this, so UserConfiguration stays null unless the caller assigns it.
		/// </summary>
		public UserConfiguration UserConfiguration { get; set; }
		public string SenderConfigurationName { get; set; }
		public LinkBehavior LinkBehavior { get; set; }

		public string IpAddress { get; set; }
	}

}
