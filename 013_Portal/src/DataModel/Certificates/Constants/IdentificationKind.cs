/*
 * Identification kinds, Personal = 0 through RemoteSystem = 3.
 */
namespace Portal.DataModel.Certificates.Constants
{
	public enum IdentificationKind
	{
		Personal = 0,
		RemoteCert = 1,
		RemotePassport = 2,
		RemoteSystem = 3
	}
}
