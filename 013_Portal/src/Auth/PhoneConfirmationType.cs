/*
 * Ways to confirm a phone: Sms, Call or Voice, numbered 0 to 2.
 */
namespace Portal.Auth
{
    public enum PhoneConfirmationType
    {
        Sms,
        Call,
        Voice
    }
}
