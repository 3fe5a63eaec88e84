/*
 * Describes a crypt task by its input URI, certificate thumbprints and an algorithm OID that has a
 * fixed default.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Enigma.Requests
{
    public class CryptTask
    {
        public string InputUri { get; set; }

        public string AlgorithmOid { get; set; } = "1.2.643.2.2.21";

        public IEnumerable<string> CertificateThumbprints { get; set; }
    }
}
