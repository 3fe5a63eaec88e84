/*
 * Registers many certificates in one request; each item carries the raw certificate bytes and its
 * requisites, and SkipBadCertificates is an optional flag.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.Certificates
{
    public class BatchRegisterRequest
    {
        public bool? SkipBadCertificates { get; set; }

        public List<BatchRegisterItem> Items { get; set; }
    }

    public class BatchRegisterItem
    {
        public byte[] RawData { get; set; }

        public RequisitesBase Requisites { get; set; }
    }
}
