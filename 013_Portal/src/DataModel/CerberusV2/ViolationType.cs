/*
 * Violation kinds start at 1, so default(ViolationType) is unnamed.
 */
namespace Portal.DataModel.CerberusV2
{
	public enum ViolationType
	{
		NotAllowedAuthenticationMethod = 1,
		SingleFactorAuthentication = 2,
		InsufficientPasswordStrength = 3
	}
}
