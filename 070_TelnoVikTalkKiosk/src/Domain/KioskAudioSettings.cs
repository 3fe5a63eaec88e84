/*
 * Groups kiosk audio options: nullable Agc, Ns and StartMuted flags, a speaker volume and
 * preferred devices. With an internal constructor and private setters, other assemblies build
 * instances through Create.
 */
namespace TelnoVik.Talk.Kiosk.Domain;

public class KioskAudioSettings
{
    public static KioskAudioSettings Create(
        bool? agc = null,
        bool? ns = null,
        bool? startMuted = null,
        float defaultSpeakerVolume = 1.0f,
        KioskDevice preferredMic = null,
        KioskDevice preferredSpeaker = null)
    {
        // Volume is clamped into 0..1, so 1.5f is stored as 1.0f and -0.2f as 0. Flags and devices
        // are stored as passed, with null meaning unset.
        return new KioskAudioSettings
        {
            Agc = agc,
            Ns = ns,
            StartMuted = startMuted,
            DefaultSpeakerVolume = Math.Clamp(defaultSpeakerVolume, 0, 1.0f),
            PreferredMic = preferredMic,
            PreferredSpeaker = preferredSpeaker
        };
    }

    internal KioskAudioSettings()
    {
    }

    public bool? Agc { get; private set; }

    public bool? Ns { get; private set; }

    public bool? StartMuted { get; private set; }

    public float DefaultSpeakerVolume { get; private set; }

    public KioskDevice PreferredMic { get; private set; }

    public KioskDevice PreferredSpeaker { get; private set; }
}
