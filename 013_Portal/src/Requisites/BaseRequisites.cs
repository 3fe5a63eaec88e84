/*
 * Gathers the portal's base requisite names, which are "base/..." strings, and sorts them into
 * categories such as user, organization, group, unique, collection and service-based. The
 * categories come from attributes on public const fields. When BaseRequisites is first used, its
 * static constructor has RequisiteNames.GetFromConstsOf scan those fields by reflection, and the
 * getters then read the resulting lists. The group, organization, representative and user name
 * providers pair these lists with AuxiliaryRequisites. The user provider also expands each
 * service-based prefix into one name per service. FieldNamePattern turns a wildcard pattern into
 * an anchored, case-insensitive regex.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Portal.Requisites {
	public static class BaseRequisites {
		/// <summary>
		/// Built once by the static constructor and read by every getter below.
		/// </summary>
		private static readonly RequisiteNames requisiteNames;

		/// <summary>
		/// As a public const string this field passes the reflection filter, but it has no category
		/// attribute, so it lands in no list.
		/// </summary>
		public const string CommonPrefix = "base/";
		/// <summary>
		/// The scan skips this constant because it is private, so it only builds composite names,
		/// for example Kpp = "base/legal/kpp".
		/// </summary>
		private const string LegalPrefix = "legal/";
		private const string IndividualPrefix = "individual/";

		[User] public const string FirstName = CommonPrefix + "firstname";
		[User] public const string LastName = CommonPrefix + "lastname";
		[User] public const string MiddleName = CommonPrefix + "middlename";
		/// <summary>
		/// UniqueRequisite puts the value in the list returned by GetUniqueRequisites as well as
		/// the user list.
		/// </summary>
		[User, UniqueRequisite] public const string Login = CommonPrefix + "login";
		[User, UniqueRequisite] public const string Snils = CommonPrefix + "snils";
		[User, UniqueRequisite] public const string Phone = CommonPrefix + "phone";
		[User] public const string Password = CommonPrefix + "password";
		[User] public const string Email = CommonPrefix + "email";
		[User] public const string Innfl = CommonPrefix + "innfl";
		[User, UniqueRequisite] public const string SocialFacebookId = CommonPrefix + "social/facebook/id";
		[User, UniqueRequisite] public const string SocialOdnoklassnikiId = CommonPrefix + "social/odnoklassniki/id";
		[User, UniqueRequisite] public const string SocialVkontakteId = CommonPrefix + "social/vkontakte/id";
		[User, UniqueRequisite] public const string SocialTwitterId = CommonPrefix + "social/twitter/id";
		[User] public const string Auth2Factor = CommonPrefix + "auth2factor";
		[User] public const string Salt = CommonPrefix + "salt";
		/// <summary>
		/// Collection adds the name to GetCollectionRequisites in addition to the user list.
		/// </summary>
		[User, Collection] public const string LoginCertificates = CommonPrefix + "certificates-login";
		[User] public const string UntiedLoginCertificates = CommonPrefix + "untied-login-certificates";
		[User] public const string ConfirmedCertificates = CommonPrefix + "confirmed-certificates";
		[User] public const string AllCertificates = CommonPrefix + "all-certificates";
		[User] public const string GosKeyCertificates = CommonPrefix + "goskey-certificates";
		/// <summary>
		/// Services marks this as a prefix, not a full name: UserNamesProvider drops "base/auth"
		/// itself and emits "base/auth/&lt;service&gt;" for each service name.
		/// </summary>
		[User, UniqueRequisite, Services] public const string AuthPrefix = CommonPrefix + "auth";
		[User] public const string DoNotBypass2Factor = CommonPrefix + "donotbypass2factor";
		[User, Collection] public const string AuthExternal = CommonPrefix + "auth/external";
		[User] public const string PhoneConfirmedAt = CommonPrefix + "phone/confirmed-at";
		[User] public const string LoginConfirmedAt = CommonPrefix + "login/confirmed-at";

		[Organization] public const string Ogrn = CommonPrefix + "ogrn";
		[Organization] public const string FullName = CommonPrefix + "fullname";
		[Organization] public const string ShortName = CommonPrefix + "shortname";
		[Organization] public const string Inn = CommonPrefix + "inn";
		[Organization] public const string Trusted = CommonPrefix + "trusted";
		[Organization] public const string Okved = CommonPrefix + "okved";
		[Organization] public const string Okato = CommonPrefix + "okato";
		[Organization] public const string Oktmo = CommonPrefix + "oktmo";
		[Organization] public const string Okpo = CommonPrefix + "okpo";
		[Organization] public const string Okfs = CommonPrefix + "okfs";
		[Organization] public const string Okopf = CommonPrefix + "okopf";
		[Organization] public const string Ifns = CommonPrefix + "ifns";
		[Organization] public const string Togs = CommonPrefix + "togs";
		[Organization] public const string Upfr = CommonPrefix + "upfr";
		[Organization] public const string PfrRegistrationNumber = CommonPrefix + "pfrregnumber";
		[Organization] public const string Platform = CommonPrefix + "platform";
		/// <summary>
		/// Each attribute is applied independently, so Kpp goes to both the organization list and
		/// the legal-organization set.
		/// </summary>
		[Organization, LegalOrganizationRequisite] public const string Kpp = CommonPrefix + LegalPrefix + "kpp";
		[Organization, LegalOrganizationRequisite] public const string Mri = CommonPrefix + LegalPrefix + "mri";
		[Organization, IndividualOrganizationRequisite] public const string IndividualLastName = CommonPrefix + IndividualPrefix + "lastname";
		[Organization, IndividualOrganizationRequisite] public const string IndividualFirstName = CommonPrefix + IndividualPrefix + "firstname";
		[Organization, IndividualOrganizationRequisite] public const string IndividualMiddleName = CommonPrefix + IndividualPrefix + "middlename";
		[Organization, IndividualOrganizationRequisite] public const string IndividualPfrRegistrationNumber = CommonPrefix + IndividualPrefix + "pfrregnumber";

		/// <summary>
		/// Carries both group attributes, so it is in both group lists; GetGroupRequisites and
		/// GetAllRequisites each return it once.
		/// </summary>
		[UserGroup, OrganizationGroup] public const string Name = CommonPrefix + "name";

		[UserGroup] public const string Secured = CommonPrefix + "secured";

		/// <summary>
		/// The runtime runs this before the first member access, so every getter sees lists that
		/// are already filled.
		/// </summary>
		static BaseRequisites()
		{
			requisiteNames = RequisiteNames.GetFromConstsOf(typeof(BaseRequisites));
		}

		public static IEnumerable<string> GetUserRequisites()
		{
			return requisiteNames.UserRequisites;
		}

		public static IEnumerable<string> GetAllOrganizationsRequisites()
		{
			return requisiteNames.OrganizationRequisites;
		}

		/// <summary>
		/// Returns the same HashSet instance on every call; its default comparer makes Contains
		/// case-sensitive.
		/// </summary>
		public static ISet<string> GetLegalOrganizationRequisites()
		{
			return requisiteNames.LegalOrganizationRequistes;
		}

		public static ISet<string> GetIndividualOrganizationRequisites()
		{
			return requisiteNames.IndividualOrganizationRequisites;
		}

		/// <summary>
		/// No constant in this class has a Representative attribute, so this sequence is empty for
		/// BaseRequisites.
		/// </summary>
		public static IEnumerable<string> GetRepresentativeRequisites()
		{
			return requisiteNames.RepresentativeRequisites;
		}

		/// <summary>
		/// Distinct is deferred and keeps the first occurrence using a case-insensitive comparison,
		/// so Name, which appears in two group lists, is yielded once, in user-group position.
		/// </summary>
		public static IEnumerable<string> GetAllRequisites()
		{
			return
			GetUserRequisites()
			.Concat(GetAllOrganizationsRequisites())
			.Concat(GetRepresentativeRequisites())
			.Concat(GetUserGroupRequisites())
			.Concat(GetOrganizationGroupRequisites())
			.Distinct(System.StringComparer.OrdinalIgnoreCase);
		}

		public static IEnumerable<string> GetCollectionRequisites()
		{
			return requisiteNames.CollectionRequisites;
		}

		public static IEnumerable<string> GetUniqueRequisites()
		{
			return requisiteNames.UniqueRequisites;
		}

		/// <summary>
		/// Of the constants here, only AuthPrefix has Services, so this yields "base/auth".
		/// </summary>
		public static IEnumerable<string> GetServiceBasesBaseRequisitePrefixes()
		{
			return requisiteNames.ServiceBasedBaseRequisitesPrefixes;
		}

		/// <summary>
		/// Union uses the default case-sensitive string comparer, unlike the case-insensitive
		/// Distinct in GetAllRequisites.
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
	}

	/// <summary>
	/// Matches field names against a wildcard pattern and keeps the raw pattern text for equality
	/// and hashing.
	/// </summary>
	public class FieldNamePattern {
		private readonly System.Text.RegularExpressions.Regex patternExpression;

		public FieldNamePattern(string pattern)
		{
			Pattern = pattern;
			pattern = pattern.Replace("*", ".*").Replace("<>", "[^/]*");
			pattern = "^" + pattern + "$";
			patternExpression = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
		}

		public string Pattern { get; }

		public bool Matches(string fieldName)
		{
			return patternExpression.IsMatch(fieldName);
		}

		/// <summary>
		/// Equality depends only on the original Pattern text, compared ordinally, even though
		/// Matches ignores case, so "A*" and "a*" are unequal but match the same names.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;
			return Equals((FieldNamePattern)obj);
		}

		public override int GetHashCode()
		{
			return (Pattern != null ? Pattern.GetHashCode() : 0);
		}

		protected bool Equals(FieldNamePattern other)
		{
			return string.Equals(Pattern, other.Pattern);
		}
	}

	/// <summary>
	/// Group names cover the union of user-group and organization-group base requisites.
	/// </summary>
	class GroupNamesProvider : IRequisiteNamesProvider<Group> {
		public IEnumerable<string> EnumerateBaseRequisites()
		{
			return BaseRequisites.GetGroupRequisites();
		}

		public IEnumerable<string> EnumerateAuxiliaryRequisites()
		{
			return AuxiliaryRequisites.GetGroupRequisites();
		}
	}

	class OrganizationNamesProvider : IRequisiteNamesProvider<Organization> {
		public IEnumerable<string> EnumerateBaseRequisites()
		{
			return BaseRequisites.GetAllOrganizationsRequisites();
		}

		public IEnumerable<string> EnumerateAuxiliaryRequisites()
		{
			return AuxiliaryRequisites.GetOrganizationRequisites();
		}
	}

	class RepresentativeNamesProvider : IRequisiteNamesProvider<Representative> {
		public IEnumerable<string> EnumerateBaseRequisites()
		{
			return BaseRequisites.GetRepresentativeRequisites();
		}

		public IEnumerable<string> EnumerateAuxiliaryRequisites()
		{
			return AuxiliaryRequisites.GetRepresentativeRequisites();
		}
	}

	/// <summary>
	/// Expands service-based user prefixes using the service names supplied at construction.
	/// </summary>
	class UserNamesProvider : IRequisiteNamesProvider<User> {
		private readonly IServiceNamesProvider serviceNamesProvider;

		public UserNamesProvider(IServiceNamesProvider serviceNamesProvider)
		{
			this.serviceNamesProvider = serviceNamesProvider;
		}

		public IEnumerable<string> EnumerateBaseRequisites()
		{
			// Keeps only prefixes that are also user requisites; AuthPrefix has both User and
			// Services, so it survives.
			var serviceBasedPrefixes = BaseRequisites.GetServiceBasesBaseRequisitePrefixes().Intersect(BaseRequisites.GetUserRequisites());
			var serviceNames = serviceNamesProvider.GetServiceNames();
			var result = new List<string>();
			foreach (var serviceBasedPrefix in serviceBasedPrefixes) {
				foreach (var serviceName in serviceNames) {
					// With the prefix "base/auth" and the service "x" this adds "base/auth/x"; if
					// there are no service names, nothing is added here.
					result.Add(string.Join("/", serviceBasedPrefix, serviceName));
				}
			}
			// Except removes the bare prefixes, so "base/auth" is never returned on its own, and
			// it also removes duplicates from the user list.
			result.AddRange(BaseRequisites.GetUserRequisites().Except(BaseRequisites.GetServiceBasesBaseRequisitePrefixes()));
			return result;
		}

		public IEnumerable<string> EnumerateAuxiliaryRequisites()
		{
			return AuxiliaryRequisites.GetUserRequisites();
		}
	}

	/// <summary>
	/// Holds one list per category attribute, filled by a single reflection pass over a type's
	/// constants.
	/// </summary>
	internal class RequisiteNames {
		private readonly List<string> representativeRequisites;
		private readonly List<string> organizationRequisites;
		private readonly List<string> userRequisites;
		private readonly List<string> userGroupRequisites;
		private readonly List<string> organizationGroupRequisites;
		private readonly List<string> collectionRequisites;
		private readonly List<string> serviceBasedBaseRequisitesPrefixes;
		private readonly List<string> sessionRequisites;
		private readonly List<string> uniqueRequisites;
		private readonly HashSet<string> legalOrganizationRequistes;
		private readonly HashSet<string> individualOrganizationRequisites;

		/// <summary>
		/// Private, so instances are created only through GetFromConstsOf.
		/// </summary>
		RequisiteNames()
		{
			legalOrganizationRequistes = new HashSet<string>();
			individualOrganizationRequisites = new HashSet<string>();
			userRequisites = new List<string>();
			organizationRequisites = new List<string>();
			representativeRequisites = new List<string>();
			collectionRequisites = new List<string>();
			serviceBasedBaseRequisitesPrefixes = new List<string>();
			sessionRequisites = new List<string>();
			uniqueRequisites = new List<string>();
			userGroupRequisites = new List<string>();
			organizationGroupRequisites = new List<string>();
		}

		/// <summary>
		/// Type.GetFields() with no arguments returns only public fields, and IsLiteral keeps
		/// consts, leaving out static readonly fields. GetValue(null) reads each value without
		/// needing an instance.
		/// </summary>
		public static RequisiteNames GetFromConstsOf(System.Type type)
		{
			var fields =
				type.GetFields().Where(
					field =>
					field.FieldType == typeof(string) &&
					field.IsPublic &&
					field.IsStatic &&
					field.IsLiteral);
			var attributeInitializer = new RequisiteNames();
			foreach (var field in fields) {
				// The checks are independent ifs, so a field with several attributes is added to
				// each matching collection, in declaration order as reflection reports it.
				var attributes = field.GetCustomAttributes();
				if (attributes.OfType<UserAttribute>().Any())
					attributeInitializer.userRequisites.Add(field.GetValue(null).ToString());
				if (attributes.OfType<OrganizationAttribute>().Any())
					attributeInitializer.organizationRequisites.Add(field.GetValue(null).ToString());
				if (attributes.OfType<UserGroupAttribute>().Any())
					attributeInitializer.userGroupRequisites.Add(field.GetValue(null).ToString());
				if (attributes.OfType<OrganizationGroupAttribute>().Any())
					attributeInitializer.organizationGroupRequisites.Add(field.GetValue(null).ToString());
				if (attributes.OfType<RepresentativeAttribute>().Any())
					attributeInitializer.representativeRequisites.Add(field.GetValue(null).ToString());
				if (attributes.OfType<CollectionAttribute>().Any())
					attributeInitializer.collectionRequisites.Add(field.GetValue(null).ToString());
				if (attributes.OfType<ServicesAttribute>().Any())
					attributeInitializer.serviceBasedBaseRequisitesPrefixes.Add(field.GetValue(null).ToString());
				if (attributes.OfType<UniqueRequisiteAttribute>().Any())
					attributeInitializer.uniqueRequisites.Add(field.GetValue(null).ToString());
				if (attributes.OfType<LegalOrganizationRequisite>().Any())
					attributeInitializer.legalOrganizationRequistes.Add(field.GetValue(null).ToString());
				if (attributes.OfType<IndividualOrganizationRequisite>().Any())
					attributeInitializer.individualOrganizationRequisites.Add(field.GetValue(null).ToString());
				if (attributes.OfType<SessionAttribute>().Any())
					attributeInitializer.sessionRequisites.Add(field.GetValue(null).ToString());
			}
			return attributeInitializer;
		}

		/// <summary>
		/// The lists are exposed as IEnumerable and the two sets as ISet, which lets callers run
		/// set operations such as Contains on the legal and individual names.
		/// </summary>
		public IEnumerable<string> RepresentativeRequisites => representativeRequisites;
		public IEnumerable<string> OrganizationRequisites => organizationRequisites;
		public IEnumerable<string> UserRequisites => userRequisites;
		public IEnumerable<string> CollectionRequisites => collectionRequisites;
		public IEnumerable<string> ServiceBasedBaseRequisitesPrefixes => serviceBasedBaseRequisitesPrefixes;
		public IEnumerable<string> UniqueRequisites => uniqueRequisites;
		public ISet<string> LegalOrganizationRequistes => legalOrganizationRequistes;
		public ISet<string> IndividualOrganizationRequisites => individualOrganizationRequisites;
		public IEnumerable<string> UserGroupRequisites => userGroupRequisites;
		public IEnumerable<string> OrganizationGroupRequisites => organizationGroupRequisites;
		public IEnumerable<string> SessionRequisites => sessionRequisites;
	}
}
