/*
 * Dotted object identifier strings for hash algorithms; as const fields, values are compiled into
 * callers, so changing one needs them rebuilt.
 */
namespace Portal.DataModel.Enigma.Common
{
	public static class HashAlgorithmsIdentifiers
	{
		public const string GOST_R3411 = "1.2.643.2.2.9";
		public const string GOST_R3411_12_256 = "1.2.643.7.1.1.2.2";
		public const string GOST_R3411_12_512 = "1.2.643.7.1.1.2.3";
		public const string MD5 = "1.2.840.113549.2.5";
		public const string SHA1 = "1.3.14.3.2.26";
		public const string SHA256 = "2.16.840.1.101.3.4.2.1";
		public const string SHA512 = "2.16.840.1.101.3.4.2.3";
	}
}
