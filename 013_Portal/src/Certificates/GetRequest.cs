/*
 * Asks for chosen fields of one certificate given by thumbprint.
 */
using System.Collections.Generic;

namespace Portal.Certificates
{
    public class GetRequest
    {
        public string Thumbprint { get; set; }

        public List<string> Fields { get; set; }
    }
}
