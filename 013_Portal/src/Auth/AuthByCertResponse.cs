/*
 * Certificate authentication result: a Link field, encrypted key bytes and trusted thumbprints.
 */
using System.Collections.Generic;

namespace Portal.Auth
{
    public class AuthByCertResponse
    {
        public LinksV5 Link;
        public byte[] EncryptedKey { get; set; }
        public IList<string> TrustedThumbprints { get; set; }
    }
}
