/*
 * Changes one certificate's requisites: values to set, names to delete, and a filter from
 * Kontur.Rest.Filter.
 */
using System.Collections.Generic;
using Kontur.Rest.Filter;
using Portal.Common;

namespace Portal.Certificates
{
    public class UpdateRequest
    {
        public string Thumbprint { get; set; }

        public RequisitesBase Updates { get; set; }

        public List<string> Deletes { get; set; }

        public IFilter Filter { get; set; }
    }
}
