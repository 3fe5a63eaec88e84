/*
 * Builds Heracles relative paths from constant segments. BasePath is "heracles/v1/" with a
 * trailing slash, so CheckStatus becomes "heracles/v1/certificates/status" and BillsPath becomes
 * "heracles/v1/bills/", which callers extend with an id.
 */
namespace Portal.ClientEx.Heracles.Requests
{
    internal class HeraclesPaths
    {
        internal const string ApiVersion = "v1";
        private const string Delimeter = "/";
        private const string Prefix = "heracles";
        private const string CertificatesSegment = "certificates";
        private const string BillsSegment = "bills";
        private const string Status = "status";
        public static string BasePath => Prefix + Delimeter + ApiVersion + Delimeter;
        public static string CheckStatus => BasePath + CertificatesSegment + Delimeter + Status;
        public static string BillsPath => BasePath + BillsSegment + Delimeter;
    }
}
