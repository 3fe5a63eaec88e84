/*
 * Identity kinds, Unknown = 0 through ApplicationId = 4, explicitly numbered.
 */
namespace Portal.DataModel.CerberusV2
{
	public enum IdentityType
	{
		Unknown = 0,
		AuthSid = 1,
		ApiKey = 2,
		PortalUserId = 3,
		ApplicationId = 4
	}
}
