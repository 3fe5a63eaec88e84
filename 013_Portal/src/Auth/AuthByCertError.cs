namespace Portal.Auth
{
    public enum AuthByCertError
    {
        Unknown,
        CertificateNotFound,
        CertificateNotTrusted,
        CertificateExpired
    }
}
