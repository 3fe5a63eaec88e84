using System;

namespace Portal.Auth
{
    /// <summary>
    /// The ways a session was authenticated, as flags.
    /// </summary>
    [Flags]
    public enum AuthModes
    {
        None = 0,
        Password = 1,
        Certificate = 2,
        Phone = 4,
        Email = 8
    }
}
