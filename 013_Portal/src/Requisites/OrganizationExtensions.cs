/*
 * Classifies an organization from its requisites. It is trusted when "base/trusted" has a
 * non-empty value that GetBooleanValue reads as true. It is a legal entity when "base/inn" is 10
 * characters long and an individual entrepreneur when it is 12.
 */
namespace Portal.Requisites
{
    public static class OrganizationExtensions
    {
        public static bool IsTrusted(this Organization organization)
        {
            // The emptiness check runs first, so GetBooleanValue is reached only when a value
            // exists.
            return organization.Requisites.HasNotEmptyValue("base/trusted") &&
                   organization.Requisites.GetBooleanValue("base/trusted");
        }

        public static bool IsLegalEntity(this Organization organization)
        {
            return organization.Requisites.HasValueOfLength("base/inn", 10);
        }

        public static bool IsIndividualEntrepreneur(this Organization organization)
        {
            return organization.Requisites.HasValueOfLength("base/inn", 12);
        }
    }
}
