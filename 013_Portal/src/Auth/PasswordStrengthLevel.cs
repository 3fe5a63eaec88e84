/*
 * Strength grades numbered 0 to 3, so a higher number means stronger; Unknown is the default.
 */
namespace Portal.Auth
{
    public enum PasswordStrengthLevel
    {
        Unknown = 0,
        Weak = 1,
        Medium = 2,
        Strong = 3
    }
}
