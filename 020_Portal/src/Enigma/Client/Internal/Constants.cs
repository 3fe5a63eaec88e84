/*
 * Holds internal string constants: three query-parameter names and two API version strings, v1.3
 * and v1.0.
 */
namespace Portal.Enigma.Client.Internal
{
    internal static class Constants
    {
        public const string SignatureLengthQueryName = "SignatureLength";
        public const string ByContentQueryName = "ByContent";
        public const string CadesTypeQueryName = "CadesType";
        public const string API_VERSION = "v1.3";
        public const string API_VERSION_PUBLIC = "v1.0";
    }
}
