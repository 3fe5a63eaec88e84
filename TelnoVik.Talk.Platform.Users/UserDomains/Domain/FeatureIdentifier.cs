/*
 * Lists the switchable domain features and checks whether one is on: the domain must not be
 * removed, must list the feature in Features.Enabled, and, for the three kiosk features, must have
 * its kiosk option set.
 */
namespace TelnoVik.Talk.Platform.UserDomains.Domain;

public enum FeatureType
{
    Assistant,
    DeepFakeDetection,
    DomainGuestInvite,
    FederationsEnabled,
    IntegratedKapital,
    Kapital,
    KioskAdministration,
    KioskMode,
    Kiosks,
    MessengerFeature,
    RealtimeRecognition,
    RealtimeRecognitionControl,
    RecordingsExternalUpload,
    StreamEventManager,
    StreamEvents,
    Survey,
    UsersGroups,
    Webhooks,
}

public static class FeatureIdentifier
{
    /// <summary>
    /// Kiosk features also need the kiosk option available and on; a removed domain has none.
    /// </summary>
    public static bool IsEnabledInDomain(FeatureType feature, UserDomain domain)
    {
        if (domain.IsRemoved || !domain.Features.Enabled.Contains(feature))
            return false;
        // Example: Kiosks listed with Kiosk null gives false; Survey listed gives true.
        return feature is not (FeatureType.KioskMode or FeatureType.Kiosks or FeatureType.KioskAdministration)
               || domain.Features.Kiosk is { Available: true, Enabled: true };
    }
}
