/*
 * LinkBehavior holds two settings for invite links: a redirect flag and an auth customization
 * string.
 */
namespace Portal.DataModel.Invites
{
	public class LinkBehavior
	{
		public bool RedirectProcessed { get; set; }
		public string AuthCustomization { get; set; }
	}
}
