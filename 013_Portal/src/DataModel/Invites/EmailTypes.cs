/*
 * Email type strings usual and sso, compiled into callers as const.
 */
namespace Portal.DataModel.Invites
{

	public static class EmailTypes
	{
		public const string Usual = "usual";
		public const string Sso = "sso";
	}
}
