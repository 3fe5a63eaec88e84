/*
 * Defines the string keys of scope requisites as compile-time constants built on the "scope/"
 * prefix. Attributes tag each key with the entity kind it belongs to (user, organization, user
 * group or organization group) and, for some, as unique or a collection. A static RequisiteNames
 * instance is built from the constants of this type, and the static getters hand out its lists. A
 * nested class holds keys under "scope/gov" for organization data such as codes, names, statuses,
 * legal address parts and analytics values, together with prefix and postfix parts that join into
 * those address keys.
 */
using System.Collections.Generic;
using System.Linq;

namespace Portal.Requisites
{
    /// <summary>
    /// As a static class of constants, its keys can be used in attribute arguments and switch
    /// labels, which need compile-time values.
    /// </summary>
    public static class ScopeRequisites
    {
        /// <summary>
        /// Outer keys are built as CommonPrefix plus a path, e.g. CommonPrefix + "extern/accounts"
        /// gives "scope/extern/accounts". Constants are inlined where used, so a change here
        /// reaches other assemblies only after they are recompiled.
        /// </summary>
        public const string CommonPrefix = "scope/";

        /// <summary>
        /// The bracketed attribute records the kind of entity the key belongs to; in this block
        /// every key is tagged User except PandoraSyncRoleName, which is tagged UserGroup.
        /// </summary>
        [User] public const string ExternAccounts = CommonPrefix + "extern/accounts";
        [User] public const string ExternDenormUserGroup = CommonPrefix + "extern/denorm/user-group";
        [User] public const string AdkUserIds = CommonPrefix + "adk/userids";
        [User] public const string EdiUserIds = CommonPrefix + "edi/userids";
        [User] public const string DiadocMain = CommonPrefix + "diadoc/main";
        [User] public const string AdkMain = CommonPrefix + "adk/main";
        [User] public const string AdkReviseUserIds = CommonPrefix + "adk.revise/userids";
        [User] public const string AdkReviseMain = CommonPrefix + "adk.revise/main";
        [User] public const string AdkRevisePartyIds = CommonPrefix + "adk.revise/partyids";
        [User] public const string ZakupkiMain = CommonPrefix + "zakupki/main";
        [User] public const string DiadocMaster = CommonPrefix + "diadoc/master";
        [User] public const string KopfMain = CommonPrefix + "kopf/main";
        [User] public const string KopfRevoked = CommonPrefix + "kopf/revoked";
        [User] public const string KopfMaster = CommonPrefix + "kopf/master";
        [User] public const string KopfDatauserid = CommonPrefix + "kopf/datauserid";
        [User] public const string KopfRotten = CommonPrefix + "kopf/rotten";
        [User] public const string KopfAccounts = CommonPrefix + "kopf/accounts";
        [User] public const string EvrikaMain = CommonPrefix + "evrika/main";
        [User] public const string EvrikaUserId = CommonPrefix + "evrika/userid";
        [User] public const string EvrikaMaster = CommonPrefix + "evrika/master";
        [User] public const string EvrikaBillyNeeded = CommonPrefix + "evrika/billyneeded";
        [User] public const string KembMain = CommonPrefix + "kemb/main";
        [User] public const string FocusMain = CommonPrefix + "focus/main";
        [User] public const string FocusDeleted = CommonPrefix + "focus/deleted";
        [User] public const string ExpertMain = CommonPrefix + "expert/main";
        [User] public const string ExpertCompanyTitle = CommonPrefix + "expert/company_title";
        /// <summary>
        /// Dots and hyphens in a path segment, as in "kontur.ru/main" or "adk.revise/userids", are
        /// part of the key text, while "/" marks the path levels.
        /// </summary>
        [User] public const string KonturRuMain = CommonPrefix + "kontur.ru/main";
        [User] public const string OtchetRuMain = CommonPrefix + "otchetru/main";
        [User] public const string RevisendsMain = CommonPrefix + "revisends/main";
        [User] public const string RevisendsAdmin = CommonPrefix + "revisends/admin";
        [User] public const string ZakupkiPromocode = CommonPrefix + "zakupki/promocode";
        [User] public const string ZakupkiPhone = CommonPrefix + "zakupki/phone";
        [User] public const string ZakupkiSalescode = CommonPrefix + "zakupki/salescode";
        [User] public const string FreekonturOrgId = CommonPrefix + "freekontur/orgid";
        [User] public const string FmsMain = CommonPrefix + "fms/main";
        [User] public const string PiiRole = CommonPrefix + "pii/role";
        [User] public const string PiiMain = CommonPrefix + "pii/main";
        [User] public const string FlMain = CommonPrefix + "fl/main";
        [User] public const string NormativAccountId = CommonPrefix + "normativ/accountid";
        [User] public const string FreekonturEmailConfirmed = CommonPrefix + "freekontur/emailconfirmed";
        [User] public const string FreekonturPhoneConfirmed = CommonPrefix + "freekontur/phoneconfirmed";
        [User] public const string FreekonturMiddleName = CommonPrefix + "freekontur/middlename";
        [User] public const string FreekonturLastname = CommonPrefix + "freekontur/lastname";
        [User] public const string FreekonturFirstname = CommonPrefix + "freekontur/firstname";
        [User] public const string FreekonturInnfl = CommonPrefix + "freekontur/innfl";
        [User] public const string EvrikaLastVisitDate = CommonPrefix + "evrika/lastvisitdate ";
        [User] public const string KopfAdmin = CommonPrefix + "kopf/admin";
        [User] public const string UserPropsSetpasswordDate = CommonPrefix + "userprops/setpassword/date";
        [User] public const string UserPropsSetpasswordId = CommonPrefix + "/userprops/setpassword/id";
        [User] public const string EdiMain = CommonPrefix + "edi/main";
        /// <summary>
        /// KidUserOrgId and KidAdminOrgId are single keys; KidBindings further down shares the
        /// "scope/kid/" path but is tagged Collection.
        /// </summary>
        [User] public const string KidUserOrgId = CommonPrefix + "kid/user-org-id";
        [User] public const string KidAdminOrgId = CommonPrefix + "kid/admin-org-id";
        [User] public const string KonturCryptoMain = CommonPrefix + "konturcrypto/main";
        [User] public const string OfdOrganizations = CommonPrefix + "ofd/organizations";
        [User] public const string OfdBlockedOrganizations = CommonPrefix + "ofd/blocked-organizations";
        [User] public const string OfdProjectOrganizations = CommonPrefix + "ofd-project/organizations";
        [User] public const string AuthUntrustedCertificates = CommonPrefix + "auth/untrusted-certificates";
        [User] public const string AuthMultifactor = CommonPrefix + "auth/multifactor";
        [User] public const string PersonalDataIds = CommonPrefix + "personal-data/ids";
        /// <summary>
        /// CerberusServices is "scope/cerberus", the same text as CerberusPrefix without its
        /// trailing slash, so it is a key in its own right beside the keys built under that prefix.
        /// </summary>
        [User] public const string CerberusServices = CommonPrefix + "cerberus";
        [User] public const string HodgepodgeIsCertSolyanka = CommonPrefix + "hodgepodge/is-cert-solyanka";
        [User] public const string HodgepodgeCertSolyankaLevel = CommonPrefix + "hodgepodge/cert-solyanka-level";
        /// <summary>
        /// These three share the "scope/actualization-ntf/" path: two expires-at keys, for phone
        /// and login, and one sent-for key.
        /// </summary>
        [User] public const string PhoneNotificationExpiresAt = CommonPrefix + "actualization-ntf/phone-ntf-expires-at";
        [User] public const string LoginNotificationExpiresAt = CommonPrefix + "actualization-ntf/login-ntf-expires-at";
        [User] public const string ImportantNotificationsSentFor = CommonPrefix + "actualization-ntf/imp-ntf-sent-for";
        [User] public const string HalfApprovePhone = CommonPrefix + "halfapprove/phone";
        [User] public const string HalfApproveLogin = CommonPrefix + "halfapprove/login";
        /// <summary>
        /// Built on CerberusPrefix rather than CommonPrefix, so the value is "scope/cerberus/" +
        /// "cerberus" = "scope/cerberus/cerberus". A C# constant may refer to a constant declared
        /// further down, as CerberusPrefix is.
        /// </summary>
        [User] public const string CerberusAdministrationRoles = CerberusPrefix + "cerberus";
        /// <summary>
        /// AdSync is "scope/ad", and the Ad keys after it extend that path, e.g. AdLogin is
        /// "scope/ad/login"; the unique keys ad/unique-name, ad/domain-group-sid, ad/domain-subtree
        /// and ad/domain-department further down share the same root.
        /// </summary>
        [User] public const string AdSync = CommonPrefix + "ad";
        [User] public const string AdLogin = CommonPrefix + "ad/login";
        [User] public const string AdEmail = CommonPrefix + "ad/email";
        [User] public const string AdSid = CommonPrefix + "ad/object-sid";
        [User] public const string AdTitle = CommonPrefix + "ad/title";
        [User] public const string AdIsServiceAccount = CommonPrefix + "ad/is-service-account";
        [User] public const string AdIsOutstaffAccount = CommonPrefix + "ad/is-outstaff";
        /// <summary>
        /// Tagged UserGroup, unlike its User neighbours, and written as a full literal rather than
        /// CommonPrefix plus a path, so it does not follow edits to CommonPrefix. PandoraSyncRoleId
        /// further down shares its "scope/pandorasync/" path.
        /// </summary>
        [UserGroup] public const string PandoraSyncRoleName = "scope/pandorasync/role-name";
        [User] public const string AuthAllowedForTrusted = CommonPrefix + "auth/allowed-for-trusted";
        [User] public const string PortalCabucIntegrationRcId = CommonPrefix + "portal/kabuc-integration/rcid";

        /// <summary>
        /// GovInn, GovKpp and GovDissolved give the same strings as Trusted.InnKey, Trusted.KppKey
        /// and Trusted.DissolvedKey: CommonPrefix + "gov/inn" and "scope/gov" + "/inn" both give
        /// "scope/gov/inn", so either name reaches the same requisite.
        /// </summary>
        [Organization] public const string GovInn = CommonPrefix + "gov/inn";
        [Organization] public const string GovKpp = CommonPrefix + "gov/kpp";
        [Organization] public const string GovDissolved = CommonPrefix + "gov/status/dissolved";

        /// <summary>
        /// CorpId is "scope/external/corp-id", which does not start with ExternalBoundPrefix
        /// ("scope/external-bound"), because after "external" its path goes on with "/" rather than
        /// "-bound".
        /// </summary>
        [User] public const string CorpId = CommonPrefix + "external/corp-id";

        /// <summary>
        /// Префикс для тех скоупов, которые расчитаны на внешнее использование (извне платформы).
        /// </summary>
        [User] public const string ExternalBoundPrefix = CommonPrefix + "external-bound";

        /// <summary>
        /// Every key tagged Collection, here and further down, also carries User. These two
        /// collections sit beside PortalCabucIntegrationRcId under
        /// "scope/portal/kabuc-integration/", but that key is not tagged Collection.
        /// </summary>
        [Collection, User] public const string PortalCabucIntegrationCertificates = CommonPrefix + "portal/kabuc-integration/certificates";
        [Collection, User] public const string PortalCabucIntegrationFormId = CommonPrefix + "portal/kabuc-integration/form-id";

        /// <summary>
        /// Each UniqueRequisite key also carries a kind attribute: UserGroup in this group, User
        /// for FocusUser and AdSamName, then Organization and OrganizationGroup in the next block.
        /// </summary>
        [UniqueRequisite, UserGroup] public const string PartnerServiceCenterCode = CommonPrefix + "partner/sc-code";
        [UniqueRequisite, UserGroup] public const string DomainGroupSid = CommonPrefix + "ad/domain-group-sid";
        [UniqueRequisite, UserGroup] public const string DomainOrganizationUnitSubtree = CommonPrefix + "ad/domain-subtree";
        [UniqueRequisite, UserGroup] public const string DomainDepartment = CommonPrefix + "ad/domain-department";
        [UniqueRequisite, UserGroup] public const string PandoraSyncRoleId = CommonPrefix + "pandorasync/role-id";
        /// <summary>
        /// In C#, two separate attribute lists, [Collection] [User], mean the same as [Collection,
        /// User] on the neighbouring lines.
        /// </summary>
        [Collection] [User] public const string PasskeyKeys = CommonPrefix + "passkey/keys";
        [Collection, User] public const string ElbaMain = CommonPrefix + "elba/main";
        [Collection, User] public const string KidBindings = CommonPrefix + "kid/bindings";
        [UniqueRequisite, User] public const string FocusUser = CommonPrefix + "focus/user";
        [UniqueRequisite, User] public const string AdSamName = CommonPrefix + "ad/unique-name";

        [UniqueRequisite, Organization] public const string SpectrInn = CommonPrefix + "spectr/inn";
        [UniqueRequisite, Organization] public const string OrganizatorUniq = CommonPrefix + "organizator/uniqrequisite";
        [UniqueRequisite, Organization] public const string PlatformUniq = CommonPrefix + "platform/uniqrequisite";
        [UniqueRequisite, Organization] public const string OrganizatorFocusAbonentid = CommonPrefix + "organizator/product/scope/focus/abonentid";
        /// <summary>
        /// OrganizatorDiadocBoxId shares the "organizator/product/scope/" path with
        /// OrganizatorFocusAbonentid but carries only Organization, not UniqueRequisite.
        /// </summary>
        [Organization] public const string OrganizatorDiadocBoxId = CommonPrefix + "organizator/product/scope/diadoc/boxid";
        [UniqueRequisite, Organization] public const string ContactsValueUniq = CommonPrefix + "contacts/valueuniq";
        /// <summary>
        /// ContactsValueUniq and ContactsObjectUniq share "scope/contacts/" but differ in kind,
        /// Organization against OrganizationGroup; ContactsObjectUniq is the only key in this class
        /// tagged OrganizationGroup.
        /// </summary>
        [UniqueRequisite, OrganizationGroup] public const string ContactsObjectUniq = CommonPrefix + "contacts/objectuniq";

        [UniqueRequisite, Organization] public const string AbonentsKazakhBin = CommonPrefix + "abonents/kz/bin";

        [UniqueRequisite, Organization] public const string AbonentsBelarusUnp = CommonPrefix + "abonents/by/unp";
        [UniqueRequisite, Organization] public const string ExternEvrikaOrgId = CommonPrefix + "extern/evrika-org-id";

        /// <summary>
        /// Plain Organization keys, neither unique nor collections; ExternOkpo
        /// ("scope/extern/okpo") is a separate key from Trusted.OkpoKey ("scope/gov/okpo").
        /// </summary>
        [Organization] public const string FocusPartners = CommonPrefix + "focus/partners";

        [Organization] public const string ExternOkpo = CommonPrefix + "extern/okpo";

        /// <summary>
        /// The trailing slash makes names appended to it form a deeper path level. Unlike the keys
        /// above, it has no kind attribute.
        /// </summary>
        public const string CerberusPrefix = CommonPrefix + "cerberus/";

        /// <summary>
        /// Built when the type is initialised. Reading a const such as GovInn does not cause that,
        /// because consts are inlined, but calling a getter does. Every getter reads this one
        /// shared instance.
        /// </summary>
        private static readonly RequisiteNames requisiteNames = RequisiteNames.GetFromConstsOf(typeof(ScopeRequisites));

        /// <summary>
        /// Passes on requisiteNames.UserRequisites as it is, with no filtering here; the other
        /// single-list getters do the same for their own lists.
        /// </summary>
        public static IEnumerable<string> GetUserRequisites()
        {
            return requisiteNames.UserRequisites;
        }

        public static IEnumerable<string> GetOrganizationRequisites()
        {
            return requisiteNames.OrganizationRequisites;
        }

        /// <summary>
        /// Combines the two group kinds with Union, which drops repeats and yields user-group names
        /// first: user-group {a, b} and organization-group {b, c} give a, b, c. Union runs lazily,
        /// so each enumeration of the result walks both lists again.
        /// </summary>
        public static IEnumerable<string> GetGroupRequisites()
        {
            return requisiteNames.UserGroupRequisites.Union(requisiteNames.OrganizationGroupRequisites);
        }

        public static IEnumerable<string> GetUserGroupRequisites()
        {
            return requisiteNames.UserGroupRequisites;
        }

        public static IEnumerable<string> GetOrganizationGroupRequisites()
        {
            return requisiteNames.OrganizationGroupRequisites;
        }

        /// <summary>
        /// Unique names are asked for apart from the kind lists, since one key can carry both tags,
        /// e.g. FocusUser is tagged UniqueRequisite and User.
        /// </summary>
        public static IEnumerable<string> GetUniqueRequisites()
        {
            return requisiteNames.UniqueRequisites;
        }

        /// <summary>
        /// The Collection-tagged keys here, such as PasskeyKeys and KidBindings, are all tagged
        /// User as well.
        /// </summary>
        public static IEnumerable<string> GetCollectionRequisites()
        {
            return requisiteNames.CollectionRequisites;
        }

        /// <summary>
        /// Groups keys that all sit under "scope/gov". Its Key constants carry Organization, while
        /// the Prefix and Postfix constants carry no attribute and are parts that join into the
        /// address keys below.
        /// </summary>
        public static class Trusted
        {
            /// <summary>
            /// Scope has no trailing slash, so every name appended to it starts with "/": Scope +
            /// "/inn" is "scope/gov/inn". Being private, it is reached from outside only through
            /// the public constants built on it.
            /// </summary>
            private const string Scope = "scope/gov";

            /// <summary>
            /// A Prefix joined with a Postfix gives one of the toponym keys: RegionNamePrefix +
            /// ToponymFullNamePostfix is
            /// "scope/gov/legaladdress/parsedaddressrf/regionname/topofullname", equal to
            /// RegionNameToponymFullNameKey. Those keys are spelled out in full rather than
            /// composed, so editing a Prefix does not change them.
            /// </summary>
            public const string RegionNamePrefix = Scope + "/legaladdress/parsedaddressrf/regionname";
            public const string DistrictPrefix = Scope + "/legaladdress/parsedaddressrf/district";
            public const string CityPrefix = Scope + "/legaladdress/parsedaddressrf/city";
            public const string SettlementPrefix = Scope + "/legaladdress/parsedaddressrf/settlement";
            public const string StreetPrefix = Scope + "/legaladdress/parsedaddressrf/street";
            public const string HousePrefix = Scope + "/legaladdress/parsedaddressrf/house";
            public const string BulkPrefix = Scope + "/legaladdress/parsedaddressrf/bulk";
            public const string FlatPrefix = Scope + "/legaladdress/parsedaddressrf/flat";

            /// <summary>
            /// These four prefixes live under "parsedaddressrffias" rather than "parsedaddressrf",
            /// so municipal district, urban settlement, planning structure and room form a second
            /// address tree beside the first eight parts.
            /// </summary>
            public const string MunicipalDistrictPrefix = Scope + "/legaladdress/parsedaddressrffias/municipaldistrict";
            public const string UrbanSettlementPrefix = Scope + "/legaladdress/parsedaddressrffias/urbansettlement";
            public const string PlanningStructurePrefix = Scope + "/legaladdress/parsedaddressrffias/planningstructure";
            public const string RoomPrefix = Scope + "/legaladdress/parsedaddressrffias/room";

            /// <summary>
            /// Postfixes begin with "/" because the Prefix constants end without a slash. There are
            /// three of them, full name, short name and value, matching the three Key constants
            /// written out for each address part below.
            /// </summary>
            public const string ToponymShortNamePostfix = "/toposhortname";
            public const string ToponymFullNamePostfix = "/topofullname";
            public const string ToponymValuePostfix = "/topovalue";

            /// <summary>
            /// Each key adds one or more path segments to Scope; InnKey, KppKey and DissolvedKey
            /// coincide with the outer GovInn, GovKpp and GovDissolved strings.
            /// </summary>
            [Organization] public const string InnKey = Scope + "/inn";
            [Organization] public const string KppKey = Scope + "/kpp";
            [Organization] public const string OkpoKey = Scope + "/okpo";
            [Organization] public const string OkatoKey = Scope + "/okato";
            [Organization] public const string OkfsKey = Scope + "/okfs";
            [Organization] public const string OktmoKey = Scope + "/oktmo";
            [Organization] public const string OkoguKey = Scope + "/okogu";
            [Organization] public const string OkopfKey = Scope + "/okopf";
            [Organization] public const string OpfKey = Scope + "/opf";
            [Organization] public const string PfrRegNumberKey = Scope + "/pfrregnumber";
            [Organization] public const string FssRegNumberKey = Scope + "/fssregnumber";
            [Organization] public const string FomsRegNumberKey = Scope + "/fomsregnumber";
            /// <summary>
            /// Related values share a parent segment: principalactivity/code, /text and /date group
            /// under "scope/gov/principalactivity", and nalogregbody, statedcapital and legalname
            /// follow the same pattern.
            /// </summary>
            [Organization] public const string PrincipalActivityCodeKey = Scope + "/principalactivity/code";
            [Organization] public const string PrincipalActivityTextKey = Scope + "/principalactivity/text";
            [Organization] public const string PrincipalActivityDateKey = Scope + "/principalactivity/date";
            [Organization] public const string ComplementaryActivitiesKey = Scope + "/complementaryactivities";
            [Organization] public const string NalogRegBodyAuthorityCodeKey = Scope + "/nalogregbody/nalogcode";
            [Organization] public const string NalogRegBodyRegDateKey = Scope + "/nalogregbody/nalogregdate";
            [Organization] public const string NalogRegBodyDateKey = Scope + "/nalogregbody/date";
            [Organization] public const string OkvedVersionKey = Scope + "/okvedversion";
            [Organization] public const string StatedCapitalSumKey = Scope + "/statedcapital/sum";
            [Organization] public const string StatedCapitalDateKey = Scope + "/statedcapital/date";
            [Organization] public const string UlFoundersKey = Scope + "/foundersul";
            [Organization] public const string FlFoundersKey = Scope + "/foundersfl";
            [Organization] public const string ForeignCompanyFoundersKey = Scope + "/foundersforeign";
            [Organization] public const string LegalNameShortKey = Scope + "/legalname/short";
            [Organization] public const string LegalNameFullKey = Scope + "/legalname/full";
            [Organization] public const string LegalNameDateKey = Scope + "/legalname/date";
            [Organization] public const string FioKey = Scope + "/fio";
            [Organization] public const string HeadsKey = Scope + "/heads";
            [Organization] public const string BranchesKey = Scope + "/branches";
            [Organization] public const string ManagementCompaniesKey = Scope + "/managementcompanies";
            /// <summary>
            /// ZipCodeKey and RegionCodeKey sit directly under parsedaddressrf with no name/value
            /// triple, unlike the address parts that follow.
            /// </summary>
            [Organization] public const string ZipCodeKey = Scope + "/legaladdress/parsedaddressrf/zipcode";
            [Organization] public const string RegionCodeKey = Scope + "/legaladdress/parsedaddressrf/regioncode";
            /// <summary>
            /// From here each address part has three keys, full name, short name and value: region,
            /// district, city, settlement, street, house, bulk and flat under parsedaddressrf, then
            /// the four parsedaddressrffias parts.
            /// </summary>
            [Organization] public const string RegionNameToponymFullNameKey = Scope + "/legaladdress/parsedaddressrf/regionname/topofullname";
            [Organization] public const string RegionNameToponymShortNameKey = Scope + "/legaladdress/parsedaddressrf/regionname/toposhortname";
            [Organization] public const string RegionNameToponymValueKey = Scope + "/legaladdress/parsedaddressrf/regionname/topovalue";
            [Organization] public const string DistrictToponymFullNameKey = Scope + "/legaladdress/parsedaddressrf/district/topofullname";
            [Organization] public const string DistrictToponymShortNameKey = Scope + "/legaladdress/parsedaddressrf/district/toposhortname";
            [Organization] public const string DistrictToponymValueKey = Scope + "/legaladdress/parsedaddressrf/district/topovalue";
            [Organization] public const string CityToponymFullNameKey = Scope + "/legaladdress/parsedaddressrf/city/topofullname";
            [Organization] public const string CityToponymShortNameKey = Scope + "/legaladdress/parsedaddressrf/city/toposhortname";
            [Organization] public const string CityToponymValueKey = Scope + "/legaladdress/parsedaddressrf/city/topovalue";
            [Organization] public const string SettlementToponymFullNameKey = Scope + "/legaladdress/parsedaddressrf/settlement/topofullname";
            [Organization] public const string SettlementToponymShortNameKey = Scope + "/legaladdress/parsedaddressrf/settlement/toposhortname";
            [Organization] public const string SettlementToponymValueKey = Scope + "/legaladdress/parsedaddressrf/settlement/topovalue";
            [Organization] public const string StreetToponymFullNameKey = Scope + "/legaladdress/parsedaddressrf/street/topofullname";
            [Organization] public const string StreetToponymShortNameKey = Scope + "/legaladdress/parsedaddressrf/street/toposhortname";
            [Organization] public const string StreetToponymValueKey = Scope + "/legaladdress/parsedaddressrf/street/topovalue";
            [Organization] public const string HouseToponymFullNameKey = Scope + "/legaladdress/parsedaddressrf/house/topofullname";
            [Organization] public const string HouseToponymShortNameKey = Scope + "/legaladdress/parsedaddressrf/house/toposhortname";
            [Organization] public const string HouseToponymValueKey = Scope + "/legaladdress/parsedaddressrf/house/topovalue";
            [Organization] public const string BulkToponymFullNameKey = Scope + "/legaladdress/parsedaddressrf/bulk/topofullname";
            [Organization] public const string BulkToponymShortNameKey = Scope + "/legaladdress/parsedaddressrf/bulk/toposhortname";
            [Organization] public const string BulkToponymValueKey = Scope + "/legaladdress/parsedaddressrf/bulk/topovalue";
            [Organization] public const string FlatToponymFullNameKey = Scope + "/legaladdress/parsedaddressrf/flat/topofullname";
            [Organization] public const string FlatToponymShortNameKey = Scope + "/legaladdress/parsedaddressrf/flat/toposhortname";
            [Organization] public const string FlatToponymValueKey = Scope + "/legaladdress/parsedaddressrf/flat/topovalue";
            [Organization] public const string MunicipalDistrictToponymFullNameKey = Scope + "/legaladdress/parsedaddressrffias/municipaldistrict/topofullname";
            [Organization] public const string MunicipalDistrictToponymShortNameKey = Scope + "/legaladdress/parsedaddressrffias/municipaldistrict/toposhortname";
            [Organization] public const string MunicipalDistrictToponymValueKey = Scope + "/legaladdress/parsedaddressrffias/municipaldistrict/topovalue";
            [Organization] public const string UrbanSettlementToponymFullNameKey = Scope + "/legaladdress/parsedaddressrffias/urbansettlement/topofullname";
            [Organization] public const string UrbanSettlementToponymShortNameKey = Scope + "/legaladdress/parsedaddressrffias/urbansettlement/toposhortname";
            [Organization] public const string UrbanSettlementToponymValueKey = Scope + "/legaladdress/parsedaddressrffias/urbansettlement/topovalue";
            [Organization] public const string PlanningStructureToponymFullNameKey = Scope + "/legaladdress/parsedaddressrffias/planningstructure/topofullname";
            [Organization] public const string PlanningStructureToponymShortNameKey = Scope + "/legaladdress/parsedaddressrffias/planningstructure/toposhortname";
            [Organization] public const string PlanningStructureToponymValueKey = Scope + "/legaladdress/parsedaddressrffias/planningstructure/topovalue";
            [Organization] public const string RoomToponymFullNameKey = Scope + "/legaladdress/parsedaddressrffias/room/topofullname";
            [Organization] public const string RoomToponymShortNameKey = Scope + "/legaladdress/parsedaddressrffias/room/toposhortname";
            [Organization] public const string RoomToponymValueKey = Scope + "/legaladdress/parsedaddressrffias/room/topovalue";
            /// <summary>
            /// LegalAddressDateKey is "scope/gov/legaladdress/date", beside the two parsed address
            /// trees rather than inside either.
            /// </summary>
            [Organization] public const string LegalAddressDateKey = Scope + "/legaladdress/date";
            [Organization] public const string RegistrationDateKey = Scope + "/registrationdate";
            [Organization] public const string DissolutionDateKey = Scope + "/dissolutiondate";
            /// <summary>
            /// These keys share "scope/gov/status/": a status string, four named states and a date.
            /// </summary>
            [Organization] public const string StatusStringKey = Scope + "/status/statusstring";
            [Organization] public const string DissolvedKey = Scope + "/status/dissolved";
            [Organization] public const string ReorganizingKey = Scope + "/status/reorganizing";
            [Organization] public const string BankruptingKey = Scope + "/status/bankrupting";
            [Organization] public const string DissolvingKey = Scope + "/status/dissolving";
            [Organization] public const string StatusDateKey = Scope + "/status/date";
            /// <summary>
            /// Each analytics key uses its constant name in lower case as the last segment, e.g.
            /// M4001Key is "scope/gov/analytics/m4001"; D7023Key and M7023Key differ only in that
            /// first letter.
            /// </summary>
            [Organization] public const string M4001Key = Scope + "/analytics/m4001";
            [Organization] public const string M5003Key = Scope + "/analytics/m5003";
            [Organization] public const string M5004Key = Scope + "/analytics/m5004";
            [Organization] public const string M5005Key = Scope + "/analytics/m5005";
            [Organization] public const string M5006Key = Scope + "/analytics/m5006";
            [Organization] public const string M5007Key = Scope + "/analytics/m5007";
            [Organization] public const string M5008Key = Scope + "/analytics/m5008";
            [Organization] public const string M5009Key = Scope + "/analytics/m5009";
            [Organization] public const string M5010Key = Scope + "/analytics/m5010";
            [Organization] public const string Q7022Key = Scope + "/analytics/q7022";
            [Organization] public const string M7027Key = Scope + "/analytics/m7027";
            [Organization] public const string M7028Key = Scope + "/analytics/m7028";
            [Organization] public const string M7029Key = Scope + "/analytics/m7029";
            [Organization] public const string M7030Key = Scope + "/analytics/m7030";
            [Organization] public const string D7023Key = Scope + "/analytics/d7023";
            [Organization] public const string M7023Key = Scope + "/analytics/m7023";
            [Organization] public const string M7024Key = Scope + "/analytics/m7024";
            [Organization] public const string M7025Key = Scope + "/analytics/m7025";
            /// <summary>
            /// LicensesKey and SuccessorsKey are single segments after Scope, with no sub-keys
            /// defined here.
            /// </summary>
            [Organization] public const string LicensesKey = Scope + "/licenses";
            [Organization] public const string SuccessorsKey = Scope + "/successors";
            /// <summary>
            /// BudgetKey is "scope/gov/is-budget", outside the "scope/gov/budget/" path that the
            /// remaining budget keys share, so a prefix match on that path does not include it.
            /// </summary>
            [Organization] public const string BudgetKey = Scope + "/is-budget";
            [Organization] public const string BudgetOrganizationTypeCodeKey = Scope + "/budget/org-type-code";
            [Organization] public const string BudgetOrganizationTypeNameKey = Scope + "/budget/org-type-name";
            [Organization] public const string EstablismentKindCodeKey = Scope + "/budget/establishment-kind-code";
            [Organization] public const string EstablismentKindNameKey = Scope + "/budget/establishment-kind-name";
            [Organization] public const string BudgetLvlCodeKey = Scope + "/budget/budget-lvl-code";
            [Organization] public const string BudgetLvlNameKey = Scope + "/budget/budget-lvl-name";
            [Organization] public const string BudgetCodeKey = Scope + "/budget/budget-code";
            [Organization] public const string BudgetNameKey = Scope + "/budget/budget-name";
            [Organization] public const string BudgetOrganizationStatusCodeKey = Scope + "/budget/status-code";
        }
    }
}
