/*
 * Two first-factor kinds; Password is 0, so it is the default value.
 */
namespace Portal.Auth
{
    public enum FirstFactorType
    {
        Password,
        Certificate
    }
}
