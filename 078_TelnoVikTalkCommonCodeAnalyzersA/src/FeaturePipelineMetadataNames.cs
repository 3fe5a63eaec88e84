/*
 * Fully qualified namespace and type names kept as compile-time string constants, grouped into
 * user-domain feature types and billing tariff types.
 */
namespace TelnoVik.Talk.Common.CodeAnalyzers.Abstractions
{
    public static class FeaturePipelineMetadataNames
    {
        /// <summary>
        /// Each type name below begins with one of these namespace names, for example
        /// DomainFeatures within UserDomainsDomainNamespace.
        /// </summary>
        public const string UserDomainsDomainNamespace = "TelnoVik.Talk.Platform.UserDomains.Domain";
        public const string BillingTariffsDomainNamespace = "TelnoVik.Talk.Platform.Billing.Tariffs.Domain";
        public const string BillingFeatureLimitsNamespace = "TelnoVik.Talk.Platform.Billing.Tariffs.FeatureLimits";

        public const string DomainFeatures = "TelnoVik.Talk.Platform.UserDomains.Domain.DomainFeatures";
        public const string DomainFeatureOptions = "TelnoVik.Talk.Platform.UserDomains.Domain.DomainFeatureOptions";
        /// <summary>
        /// The backtick suffix is the CLR metadata form for a generic definition: `3 means three
        /// type parameters, unlike the plain FeatureSettings below.
        /// </summary>
        public const string IFeatureSettings = "TelnoVik.Talk.Platform.UserDomains.Domain.IFeatureSettings`3";
        public const string FeatureSettings = "TelnoVik.Talk.Platform.UserDomains.Domain.FeatureSettings";

        public const string FeatureIdentityAttribute = "TelnoVik.Talk.Platform.UserDomains.Domain.FeatureIdentityAttribute";
        public const string NoFeatureIdentityAttribute = "TelnoVik.Talk.Platform.UserDomains.Domain.NoFeatureIdentityAttribute";

        public const string DomainFeatureLimits = "TelnoVik.Talk.Platform.Billing.Tariffs.Domain.DomainFeatureLimits";
        /// <summary>
        /// `1 names the generic definition with one type parameter.
        /// </summary>
        public const string IFeatureLimit = "TelnoVik.Talk.Platform.Billing.Tariffs.FeatureLimits.IFeatureLimit`1";
    }
}
