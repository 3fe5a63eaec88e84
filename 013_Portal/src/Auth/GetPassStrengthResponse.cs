/*
 * Returns a PasswordStrengthLevel together with an integer PasswordStrength value.
 */
namespace Portal.Auth
{
    public class GetPassStrengthResponse
    {
        public PasswordStrengthLevel PasswordStrengthLevel { get; set; }
        public int PasswordStrength { get; set; }
    }
}
