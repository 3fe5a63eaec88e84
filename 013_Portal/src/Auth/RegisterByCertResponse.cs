/*
 * Returns the UserId Guid of the user registered by certificate.
 */
using System;

namespace Portal.Auth
{
    public class RegisterByCertResponse
    {
        public Guid UserId { get; set; }
    }
}
