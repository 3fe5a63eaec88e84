/*
 * Violation with no data beyond its fixed SingleFactorAuthentication type.
 */
namespace Portal.DataModel.CerberusV2
{
	public class SingleFactorAuthenticationViolation : IViolation
	{
		public ViolationType Type => ViolationType.SingleFactorAuthentication;
	}
}
