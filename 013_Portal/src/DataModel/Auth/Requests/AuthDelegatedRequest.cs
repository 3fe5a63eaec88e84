/*
 * Names a login and an optional link lifetime; a null LinkTTL means none was given.
 */
using System;

namespace Portal.DataModel.Auth.Requests
{
    public class AuthDelegatedRequest
    {
        public string Login { get; set; }

        public TimeSpan? LinkTTL { get; set; }
    }
}
