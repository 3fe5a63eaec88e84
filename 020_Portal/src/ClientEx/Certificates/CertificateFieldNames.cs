/*
 * Holds string constants that name certificate fields: top-level keys, then issuer and subject
 * keys formed from an issuer_ or subject_ prefix followed by an attribute name.
 */
namespace Portal.ClientEx.Certificates {
	public static class CertificateFieldNames {
		public const string RawData = "raw_data";

		[System.Obsolete("Its typo! Use Thumbprint instead")]
		public const string Thumbprtint = "thumbprint";
		public const string Thumbprint = "thumbprint";
		public const string Serial = "serial";
		public const string NotAfter = "not_after";
		public const string NotBefore = "not_before";
		public const string IsCloud = "is_cloud";
		/// <summary>
		/// HasCryptoProLicense maps to the shorter key has_cp_license, so the key cannot be derived
		/// from the constant's name.
		/// </summary>
		public const string HasCryptoProLicense = "has_cp_license";

		public static class Issuer {
			public const string Email = "issuer_E";

			public const string Country = "issuer_C";
			public const string State = "issuer_ST";
			public const string Locality = "issuer_L";
			public const string Street = "issuer_STREET";
			public const string CommonName = "issuer_CN";
			public const string Organization = "issuer_O";
			public const string OrganizationalUnit = "issuer_OU";
		}

		public static class Subject {
			public const string UnstructuredName = "subject_unstructuredName";
			/// <summary>
			/// Inn and Snils use a dotted identifier after the subject_ prefix rather than a short
			/// attribute name.
			/// </summary>
			public const string Inn = "subject_1.2.643.3.131.1.1";
			public const string Snils = "subject_1.2.643.100.3";
			public const string Email = "subject_E";
			public const string Country = "subject_C";
			public const string State = "subject_ST";
			public const string Locality = "subject_L";
			public const string Street = "subject_STREET";
			public const string Surname = "subject_SURNAME";
			public const string GivenName = "subject_GIVENNAME";
			public const string CommonName = "subject_CN";
			public const string Organization = "subject_O";
			public const string OrganizationalUnit = "subject_OU";
		}
	}
}
