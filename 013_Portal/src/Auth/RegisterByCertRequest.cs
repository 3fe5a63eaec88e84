/*
 * Wraps certificate bytes; the constructor throws ArgumentNullException on null but accepts an
 * empty array.
 */
using System;

namespace Portal.Auth
{
    public class RegisterByCertRequest
    {
        public RegisterByCertRequest(byte[] cert)
        {
            Cert = cert ?? throw new ArgumentNullException(nameof(cert));
        }

        public byte[] Cert { get; }
    }
}
