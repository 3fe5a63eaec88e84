/*
 * Wraps certificate bytes for a token request; the constructor rejects a null array with
 * ArgumentNullException.
 */
using System;

namespace Portal.DataModel.Auth
{
    public class GetTokenByCertRequest
    {
        public GetTokenByCertRequest(byte[] cert)
        {
            Cert = cert ?? throw new ArgumentNullException(nameof(cert));
        }

        public byte[] Cert { get; }
    }
}
