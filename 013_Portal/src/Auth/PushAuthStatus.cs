/*
 * States of a push sign-in: Waiting (the default 0), Approved, Declined or Expired.
 */
namespace Portal.Auth
{
    public enum PushAuthStatus
    {
        Waiting,
        Approved,
        Declined,
        Expired
    }
}
