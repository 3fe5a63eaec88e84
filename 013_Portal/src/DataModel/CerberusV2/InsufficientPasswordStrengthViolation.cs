/*
 * Violation whose Type is fixed to InsufficientPasswordStrength, carrying the given and required
 * strength levels.
 */
namespace Portal.DataModel.CerberusV2
{
	public class InsufficientPasswordStrengthViolation : IViolation
	{
		public ViolationType Type => ViolationType.InsufficientPasswordStrength;

		public Portal.Auth.PasswordStrengthLevel GivenStrength { get; set; }

		public Portal.Auth.PasswordStrengthLevel RequiredStrength { get; set; }
	}
}
