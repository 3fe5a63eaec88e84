/*
 * Decides whether an API key scope still applies in a given domain: six scopes follow their
 * matching domain feature through FeatureIdentifier, and every other scope is allowed as long as
 * the domain is not removed.
 */
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Platform.UserDomains.Applications.Domain;

/// <summary>
/// Example: Kiosk in a domain that has Kiosks enabled but the kiosk option unavailable is refused,
/// because FeatureIdentifier also checks the kiosk option.
/// </summary>
public static class ScopeTypeExtensions
{
    /// <summary>
    /// Scopes tied to a switchable feature grant nothing in a domain where that feature is off.
    /// </summary>
    public static bool IsAllowed(this ScopeType scope, UserDomain domain) =>
        scope switch
        {
            ScopeType.Kiosk => FeatureIdentifier.IsEnabledInDomain(FeatureType.Kiosks, domain),
            ScopeType.StreamEvents => FeatureIdentifier.IsEnabledInDomain(FeatureType.StreamEvents, domain),
            ScopeType.Federations => FeatureIdentifier.IsEnabledInDomain(FeatureType.FederationsEnabled, domain),
            ScopeType.DeepFakeDetection => FeatureIdentifier.IsEnabledInDomain(FeatureType.DeepFakeDetection, domain),
            ScopeType.Survey => FeatureIdentifier.IsEnabledInDomain(FeatureType.Survey, domain),
            ScopeType.Webhooks => FeatureIdentifier.IsEnabledInDomain(FeatureType.Webhooks, domain),
            _ => !domain.IsRemoved,
        };
}
