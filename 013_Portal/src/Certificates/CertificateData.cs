/*
 * One certificate's change inside an event: its thumbprint, the requisite updates and a list of
 * deletes.
 */
using Portal.Common;
using System.Collections.Generic;

namespace Portal.Certificates
{
    public class CertificateData
    {
        public string Thumbprint { get; set; }

        public RequisitesBase Updates { get; set; }

        public IList<string> Deletes { get; set; }
    }
}
