/*
 * Defines the string keys for certificate requisites: general properties under "base/", subject
 * and issuer name parts, and extension keys in the nested class. Marker attributes on each
 * constant decide which category lists it joins. During static initialization,
 * CertificatesRequisitesNames.CreateFromType reads this type and the nested CertificateExtensions
 * by reflection, and the static properties hand out the resulting lists. Adding a key only needs a
 * public const string with the right markers, since nothing else registers keys.
 */
using System.Collections.Generic;

using Portal.DataModel.Certificates.Constants.Attributes;

namespace Portal.DataModel.Certificates.Constants
{
    public static class CertificatesBaseRequisites
    {
        /// <summary>
        /// Private, so CreateFromType skips it because it takes only public literal fields, and
        /// none of the prefixes appear in any requisite list.
        /// </summary>
        private const string BasePrefix = "base/";

        /// <summary>
        /// Spelled out in full rather than built from BasePrefix. Its value equals BasePrefix +
        /// "subject/", but changing BasePrefix alone would leave every subject key unchanged.
        /// </summary>
        private const string SubjectPrefix = "base/subject/";

        /// <summary>
        /// Also a full literal independent of BasePrefix; every issuer key below is built from it.
        /// </summary>
        private const string IssuerPrefix = "base/issuer/";

        /// <summary>
        /// Used only inside the nested CertificateExtensions class, which may read private members
        /// of its enclosing type.
        /// </summary>
        private const string ExtensionsPrefix = "base/extensions/";

        /// <summary>
        /// Keys tagged Required land in RequiredRequisites. Thumbprint, Serial, RawData and the
        /// four validity-date keys are the only fields in this type that carry it.
        /// </summary>
        [Required]
        public const string Thumbprint = BasePrefix + "thumbprint";

        [Required]
        public const string Serial = BasePrefix + "serial";

        [Required]
        public const string RawData = BasePrefix + "raw-data";

        /// <summary>
        /// CreateFromType handles each attribute separately, so a field with two markers joins both
        /// lists. The four validity-date keys are the only Comparable ones and appear in both
        /// ComparableRequisites and RequiredRequisites.
        /// </summary>
        [Required]
        [Comparable]
        public const string NotAfter = BasePrefix + "not-after";

        /// <summary>
        /// Attribute order makes no difference to which lists the key joins.
        /// </summary>
        [Comparable]
        [Required]
        public const string NotBefore = BasePrefix + "not-before";

        [Comparable]
        [Required]
        public const string NotAfterUtc = BasePrefix + "not-after-utc";

        [Required]
        [Comparable]
        public const string NotBeforeUtc = BasePrefix + "not-before-utc";

        /// <summary>
        /// The keys from here through IsGosKey carry no marker, so they appear only in
        /// AllRequisites.
        /// </summary>
        public const string PublicKeyFriendlyName = BasePrefix + "public-key/algo-name";

        public const string PublicKeyOid = BasePrefix + "public-key/algo-oid";

        public const string HasCryptoProLicense = BasePrefix + "has-cp-license";

        public const string IsCloud = BasePrefix + "is-cloud";

        public const string LegalStatus = BasePrefix + "legal-status";

        public const string IsQualifiedStruct = BasePrefix + "is-qualified-struct";

        /// <summary>
        /// Untagged, so "base/issuer" is not in IssuersRequisites, even though every issuer key
        /// starts with this text followed by a slash.
        /// </summary>
        public const string Issuer = BasePrefix + "issuer";

        /// <summary>
        /// Likewise untagged and absent from SubjectRequisites.
        /// </summary>
        public const string Subject = BasePrefix + "subject";

        public const string IsGosKey = BasePrefix + "is-goskey";

        /// <summary>
        /// Each [Subject] key is SubjectPrefix plus a suffix. Some suffixes hold a further slash,
        /// such as "fss/rns" or "x121/Address", so a key's category comes from its marker and
        /// prefix, not from the segment after the last slash.
        /// </summary>
        [Subject]
        public const string SubjectCommonName = SubjectPrefix + "common-name";

        [Subject]
        public const string SubjectSurname = SubjectPrefix + "surname";

        [Subject]
        public const string SubjectCounty = SubjectPrefix + "country";

        [Subject]
        public const string SubjectLocalty = SubjectPrefix + "locality";

        [Subject]
        public const string SubjectState = SubjectPrefix + "state";

        [Subject]
        public const string SubjectStreet = SubjectPrefix + "street";

        [Subject]
        public const string SubjectOrganization = SubjectPrefix + "organization";

        [Subject]
        public const string SubjectOrganizationUnit = SubjectPrefix + "organization-unit";

        [Subject]
        public const string SubjectTitle = SubjectPrefix + "title";

        [Subject]
        public const string SubjectGivenName = SubjectPrefix + "given-name";

        [Subject]
        public const string SubjectName = SubjectPrefix + "name";

        [Subject]
        public const string SubjectOgrn = SubjectPrefix + "ogrn";

        [Subject]
        public const string SubjectSnils = SubjectPrefix + "snils";

        [Subject]
        public const string SubjectKpp = SubjectPrefix + "kpp";

        [Subject]
        public const string SubjectInnLe = SubjectPrefix + "innle";

        [Subject]
        public const string SubjectOgrnIp = SubjectPrefix + "ogrnip";

        [Subject]
        public const string SubjectInn = SubjectPrefix + "inn";

        [Subject]
        public const string SubjectFssRns = SubjectPrefix + "fss/rns";

        [Subject]
        public const string SubjectFssKp = SubjectPrefix + "fss/kp";

        [Subject]
        public const string SubjectEmail = SubjectPrefix + "email";

        [Subject]
        public const string SubjectUnstructuredName = SubjectPrefix + "unstructured-name";

        [Subject]
        public const string SubjectUnstructuredAddress = SubjectPrefix + "unstructured-address";

        [Subject]
        public const string SubjectPostalAddress = SubjectPrefix + "postal-address";

        [Subject]
        public const string SubjectPostalCode = SubjectPrefix + "postal-code";

        [Subject]
        public const string SubjectPseudonym = SubjectPrefix + "pseudonym";

        [Subject]
        public const string SubjectSerialNumber = SubjectPrefix + "serialnumber";

        [Subject]
        public const string SubjectDescription = SubjectPrefix + "description";

        [Subject]
        public const string SubjectInitials = SubjectPrefix + "initials";

        [Subject]
        public const string SubjectPrincipalName = SubjectPrefix + "principal-name";

        [Subject]
        public const string SubjectFriendlyName = SubjectPrefix + "friendly-name";

        [Subject]
        public const string SubjectAlternativeName = SubjectPrefix + "alternative-name";

        [Subject]
        public const string SubjectBusinessCategory = SubjectPrefix + "business-category";

        [Subject]
        public const string SubjectJurisdictionCountry = SubjectPrefix + "jurisdiction-country";

        [Subject]
        public const string SubjectJurisdictionState = SubjectPrefix + "jurisdiction-state";

        [Subject]
        public const string SubjectJurisdictionLocality = SubjectPrefix + "jurisdiction-locality";

        [Subject]
        public const string SubjectTelephone = SubjectPrefix + "telephone-number";

        [Subject]
        public const string SubjectSignTool = SubjectPrefix + "sign-tool";

        [Subject]
        public const string SubjectDistributionPoints = SubjectPrefix + "distribution-points";

        [Subject]
        public const string SubjectSearchGuide = SubjectPrefix + "search-guide";

        [Subject]
        public const string SubjectPostOfficeBox = SubjectPrefix + "post-office-box";

        [Subject]
        public const string SubjectFacsimileTelephoneNumber = SubjectPrefix + "fax-number";

        /// <summary>
        /// The stored key is exactly "base/subject/x121/Address", capital A included; the issuer
        /// counterpart has the same suffix.
        /// </summary>
        [Subject]
        public const string SubjectX121Address = SubjectPrefix + "x121/Address";

        [Subject]
        public const string SubjectMember = SubjectPrefix + "member";

        [Subject]
        public const string SubjectRoleOccupant = SubjectPrefix + "role-occupant";

        [Subject]
        public const string SubjectSeeAlso = SubjectPrefix + "see-also";

        [Subject]
        public const string SubjectUniqueIdentifier = SubjectPrefix + "unique-identifier";

        [Subject]
        public const string SubjectOrganizationIdentifier = SubjectPrefix + "organization-identifier";

        /// <summary>
        /// The issuer block repeats the subject block's suffixes one for one, each tagged [Issuer]
        /// so it goes to IssuersRequisites. Adding a name part to one side leaves the other side
        /// without it unless both are edited.
        /// </summary>
        [Issuer]
        public const string IssuerCommonName = IssuerPrefix + "common-name";

        [Issuer]
        public const string IssuerSurname = IssuerPrefix + "surname";

        [Issuer]
        public const string IssuerCounty = IssuerPrefix + "country";

        [Issuer]
        public const string IssuerLocalty = IssuerPrefix + "locality";

        [Issuer]
        public const string IssuerState = IssuerPrefix + "state";

        [Issuer]
        public const string IssuerStreet = IssuerPrefix + "street";

        [Issuer]
        public const string IssuerOrganization = IssuerPrefix + "organization";

        [Issuer]
        public const string IssuerOrganizationUnit = IssuerPrefix + "organization-unit";

        [Issuer]
        public const string IssuerTitle = IssuerPrefix + "title";

        [Issuer]
        public const string IssuerGivenName = IssuerPrefix + "given-name";

        [Issuer]
        public const string IssuerName = IssuerPrefix + "name";

        [Issuer]
        public const string IssuerOgrn = IssuerPrefix + "ogrn";

        [Issuer]
        public const string IssuerSnils = IssuerPrefix + "snils";

        [Issuer]
        public const string IssuerKpp = IssuerPrefix + "kpp";

        [Issuer]
        public const string IssuerInnLe = IssuerPrefix + "innle";

        [Issuer]
        public const string IssuerOgrnIp = IssuerPrefix + "ogrnip";

        [Issuer]
        public const string IssuerInn = IssuerPrefix + "inn";

        [Issuer]
        public const string IssuerFssRns = IssuerPrefix + "fss/rns";

        [Issuer]
        public const string IssuerFssKp = IssuerPrefix + "fss/kp";

        [Issuer]
        public const string IssuerEmail = IssuerPrefix + "email";

        [Issuer]
        public const string IssuerUnstructuredName = IssuerPrefix + "unstructured-name";

        [Issuer]
        public const string IssuerUnstructuredAddress = IssuerPrefix + "unstructured-address";

        [Issuer]
        public const string IssuerPostalAddress = IssuerPrefix + "postal-address";

        [Issuer]
        public const string IssuerPostalCode = IssuerPrefix + "postal-code";

        [Issuer]
        public const string IssuerPseudonym = IssuerPrefix + "pseudonym";

        [Issuer]
        public const string IssuerSerialNumber = IssuerPrefix + "serialnumber";

        [Issuer]
        public const string IssuerDescription = IssuerPrefix + "description";

        [Issuer]
        public const string IssuerInitials = IssuerPrefix + "initials";

        [Issuer]
        public const string IssuerPrincipalName = IssuerPrefix + "principal-name";

        [Issuer]
        public const string IssuerFriendlyName = IssuerPrefix + "friendly-name";

        [Issuer]
        public const string IssuerAlternativeName = IssuerPrefix + "alternative-name";

        [Issuer]
        public const string IssuerBusinessCategory = IssuerPrefix + "business-category";

        [Issuer]
        public const string IssuerJurisdictionCountry = IssuerPrefix + "jurisdiction-country";

        [Issuer]
        public const string IssuerJurisdictionState = IssuerPrefix + "jurisdiction-state";

        [Issuer]
        public const string IssuerJurisdictionLocality = IssuerPrefix + "jurisdiction-locality";

        [Issuer]
        public const string IssuerTelephone = IssuerPrefix + "telephone-number";

        [Issuer]
        public const string IssuerSignTool = IssuerPrefix + "sign-tool";

        [Issuer]
        public const string IssuerDistributionPoints = IssuerPrefix + "distribution-points";

        [Issuer]
        public const string IssuerSearchGuide = IssuerPrefix + "search-guide";

        [Issuer]
        public const string IssuerPostOfficeBox = IssuerPrefix + "post-office-box";

        [Issuer]
        public const string IssuerFacsimileTelephoneNumber = IssuerPrefix + "fax-number";

        [Issuer]
        public const string IssuerX121Address = IssuerPrefix + "x121/Address";

        [Issuer]
        public const string IssuerMember = IssuerPrefix + "member";

        [Issuer]
        public const string IssuerRoleOccupant = IssuerPrefix + "role-occupant";

        [Issuer]
        public const string IssuerSeeAlso = IssuerPrefix + "see-also";

        [Issuer]
        public const string IssuerUniqueIdentifier = IssuerPrefix + "unique-identifier";

        [Issuer]
        public const string IssuerOrganizationIdentifier = IssuerPrefix + "organization-identifier";

        /// <summary>
        /// These properties read Names on each call and return the same List instances, typed as
        /// IEnumerable&lt;string&gt;. Because they are expression-bodied, their position above the
        /// Names field does not matter.
        /// </summary>
        public static IEnumerable<string> SubjectRequisites => Names.SubjectRequisites;

        public static IEnumerable<string> IssuerRequisites => Names.IssuersRequisites;

        public static IEnumerable<string> ComparableRequisites => Names.ComparableRequisites;

        public static IEnumerable<string> RequiredRequisites => Names.RequiredRequisites;

        public static IEnumerable<string> AllRequisites => Names.AllRequisites;

        /// <summary>
        /// Built once during type initialization. The first pass over this class fills the category
        /// lists from the markers. The second pass over CertificateExtensions, whose fields
        /// GetFields on the outer type does not return, fills ExtensionsRequisites. AllRequisites
        /// therefore ends with the extension keys.
        /// </summary>
        private static readonly CertificatesRequisitesNames Names = CertificatesRequisitesNames.CreateFromType(typeof(CertificatesBaseRequisites), typeof(CertificateExtensions));

        /// <summary>
        /// A field rather than a property, assigned once from Names and holding the same list
        /// object. Static field initializers run in declaration order, so it must stay below Names;
        /// moved above it, Names would still be null and type initialization would throw.
        /// </summary>
        public static IEnumerable<string> ExtensionsRequisites = Names.ExtensionsRequisites;

        /// <summary>
        /// Nested so its keys are kept out of the marker pass. Its fields go only to
        /// ExtensionsRequisites and AllRequisites, and CreateFromType does not read their
        /// CertificateExtension attributes.
        /// </summary>
        public static class CertificateExtensions
        {
            /// <summary>
            /// Oid is metadata on the field; the key string itself does not contain it.
            /// </summary>
            [CertificateExtension(Oid = "2.5.29.15")]
            public const string ExtensionKeyUsages = ExtensionsPrefix + "key-usages";

            [CertificateExtension(Oid = "2.5.29.37")]
            public const string ExtensionExtendedKeyUsages = ExtensionsPrefix + "extended-key-usages";

            /// <summary>
            /// This key and ExtensionPrivateKeyNotAfter carry the same Oid, so one OID can map to
            /// more than one key and cannot serve as a unique lookup.
            /// </summary>
            [CertificateExtension(Oid = "2.5.29.16")]
            public const string ExtensionPrivateKeyNotBefore = ExtensionsPrefix + "private-key/not-before";

            [CertificateExtension(Oid = "2.5.29.16")]
            public const string ExtensionPrivateKeyNotAfter = ExtensionsPrefix + "private-key/not-after";

            [CertificateExtension(Oid = "2.5.29.32")]
            public const string ExtensionCertificatePolicies = ExtensionsPrefix + "certificate-policies";

            [CertificateExtension(Oid = "1.2.643.100.114")]
            public const string ExtensionIdentificationKind = ExtensionsPrefix + "identification-kind";
        }
    }
}
