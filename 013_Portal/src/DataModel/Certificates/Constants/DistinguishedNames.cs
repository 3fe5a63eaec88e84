/*
 * String keys for certificate subject and distinguished-name attributes, one const per attribute.
 * Values are mostly lowercase and hyphen-separated, and they don't always follow the field name,
 * so use the string itself rather than deriving it. Being const, each value is copied into
 * referencing assemblies at compile time, so changing one needs those assemblies rebuilt.
 */
namespace Portal.DataModel.Certificates.Constants
{
	public static class DistinguishedNames
	{
		public const string CommonName = "common-name";
		public const string Surname = "surname";
		public const string County = "country";
		public const string Locality = "locality";
		public const string State = "state";
		public const string Street = "street";
		public const string Organization = "organization";
		public const string OrganizationUnit = "organization-unit";
		public const string Title = "title";
		public const string GivenName = "given-name";
		public const string Initials = "initials";
		public const string Name = "name";
		public const string Ogrn = "ogrn";
		public const string Snils = "snils";
		public const string Kpp = "kpp";
		public const string InnLe = "innle";
		public const string OgrnIp = "ogrnip";
		public const string Inn = "inn";
		/// <summary>
		/// These two keys, like X121Address, contain a slash rather than a hyphen.
		/// </summary>
		public const string FssRns = "fss/rns";
		public const string FssKp = "fss/kp";
		public const string Email = "email";
		public const string UnstructuredName = "unstructured-name";
		public const string UnstructuredAddress = "unstructured-address";
		public const string PostalAddress = "postal-address";
		public const string PostalCode = "postal-code";
		public const string Pseudonym = "pseudonym";
		/// <summary>
		/// Has no hyphen though its field name has two words, so serial-number would not match.
		/// </summary>
		public const string SerialNumber = "serialnumber";
		public const string Description = "description";
		public const string PrincipalName = "principal-name";
		public const string FriendlyName = "friendly-name";
		public const string AlternativeName = "alternative-name";
		public const string BusinessCategory = "business-category";
		public const string JurisdictionCountry = "jurisdiction-country";
		public const string JurisdictionState = "jurisdiction-state";
		public const string JurisdictionLocality = "jurisdiction-locality";
		/// <summary>
		/// Telephone and FacsimileTelephoneNumber hold values unlike their field names:
		/// telephone-number and fax-number.
		/// </summary>
		public const string Telephone = "telephone-number";
		public const string SignTool = "sign-tool";
		public const string DistributionPoints = "distribution-points";
		public const string SearchGuide = "search-guide";
		public const string PostOfficeBox = "post-office-box";
		public const string FacsimileTelephoneNumber = "fax-number";
		/// <summary>
		/// The only value with an uppercase letter, so a case-sensitive comparison must use
		/// x121/Address exactly.
		/// </summary>
		public const string X121Address = "x121/Address";
		public const string Member = "member";
		public const string RoleOccupant = "role-occupant";
		public const string SeeAlso = "see-also";
		public const string UniqueIdentifier = "unique-identifier";
		public const string OrganizationIdentifier = "organization-identifier";
	}
}
