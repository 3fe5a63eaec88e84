/*
 * Authentication modes, with Unknown set to int.MaxValue rather than zero.
 */
namespace Portal.DataModel.Cerberus
{
	public enum CerberusAuthModes
	{
		Password = 0,
		Certificate = 1,
		Phone = 2,
		Email = 3,
		Unknown = int.MaxValue
	}
}
