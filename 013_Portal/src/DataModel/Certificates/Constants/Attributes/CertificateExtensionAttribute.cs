/*
 * Field-only attribute that attaches an OID string, through its settable Oid property, to a
 * constant.
 */
using System;

namespace Portal.DataModel.Certificates.Constants.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class CertificateExtensionAttribute : Attribute
    {
        public string Oid { get; set; }
    }
}
