/*
 * Asks for chosen fields of several certificates, picked by thumbprint.
 */
using System.Collections.Generic;

namespace Portal.Certificates
{
    public class BatchGetRequest
    {
        public string[] Thumbprints { get; set; }

        public List<string> Fields { get; set; }
    }
}
