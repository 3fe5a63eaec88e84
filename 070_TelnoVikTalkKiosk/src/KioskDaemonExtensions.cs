/*
 * Turns a kiosk daemon mass-update request into a list of MongoDB Set updates that change only the
 * fields the request carries. The public method gathers updates from six private builders, one per
 * settings group: common, audio, video, screens, occupancy and support. Each builder yields a Set
 * only for a reference field that is not null, or a nullable value that has a value, so fields
 * left out of the request keep their stored values. If any field update was produced, an audit Set
 * for ModifiedBy and Modified is added last. The caller applies the returned list.
 */
using MongoDB.Driver;

using Talk.Platform.Common;
using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk;

public static class KioskDaemonExtensions
{
    /// <summary>
    /// Builders run in a fixed order and their results are concatenated, with the audit entry
    /// always last when present. For example, a request with only AutoUpdate = true and Audio.Ns =
    /// false returns three definitions: the two field Sets, then one Set that stamps both owner and
    /// updateDateTime.
    /// </summary>
    public static List<UpdateDefinition<KioskDaemon>> GetUpdateDefinitions(this KioskDaemonMassUpdateParameters parameters, Owner owner, DateTime updateDateTime)
    {
        var updates = new List<UpdateDefinition<KioskDaemon>>();
        updates.AddRange(parameters.GetCommonSettingsUpdates());
        updates.AddRange(parameters.GetAudioSettingsUpdates());
        updates.AddRange(parameters.GetVideoSettingsUpdates());
        updates.AddRange(parameters.GetScreensSettingsUpdates());
        updates.AddRange(parameters.GetOccupancySettingsUpdates());
        updates.AddRange(parameters.GetSupportSettingsUpdates());
        // An empty request returns an empty list instead of one holding only the audit stamp, so
        // callers can check Count to skip the write and ModifiedBy and Modified stay unchanged.
        if (updates.Count > 0)
            updates.Add(Builders<KioskDaemon>.Update.Set(x => x.ModifiedBy, owner).Set(x => x.Modified, updateDateTime));
        return updates;
    }

    /// <summary>
    /// Reference-typed fields are tested against null and nullable value types with HasValue. Null
    /// always means "leave unchanged", so none of these fields can be set to null through this
    /// path.
    /// </summary>
    private static IEnumerable<UpdateDefinition<KioskDaemon>> GetCommonSettingsUpdates(this KioskDaemonMassUpdateParameters parameters)
    {
        if (parameters.UpdatesChannel != null)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.UpdatesChannel, parameters.UpdatesChannel);

        if (parameters.AutoUpdate.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.AutoUpdate, parameters.AutoUpdate);

        if (parameters.AutoLaunch.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.AutoLaunch, parameters.AutoLaunch);

        if (parameters.CanClose.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.CanClose, parameters.CanClose);

        if (parameters.AutoPip.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.AutoPip, parameters.AutoPip);

        if (parameters.NoToolbars.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.NoToolbars, parameters.NoToolbars);

        if (parameters.JoinLeaveNotifications.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.JoinLeaveNotifications, parameters.JoinLeaveNotifications);

        // Unlike the other flags here, this one is stored on the daemon document itself, not under
        // Configuration.
        if (parameters.IgnoreMassUpdate.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.IgnoreMassUpdate, parameters.IgnoreMassUpdate);

        if (parameters.WallpaperKeys != null)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.WallpaperKeys, parameters.WallpaperKeys);

        if (parameters.ScreensaverKeys != null)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.ScreensaverKeys, parameters.ScreensaverKeys);

        if (parameters.WaitScreensaverShow.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.WaitScreensaverShow, parameters.WaitScreensaverShow);

        if (parameters.HideParticipantsWithoutVideo.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.HideParticipantsWithoutVideo, parameters.HideParticipantsWithoutVideo);

        if (parameters.HideParticipantLabels.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.HideParticipantLabels, parameters.HideParticipantLabels);

        if (parameters.Drinks != null)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Drinks, parameters.Drinks);

        if (parameters.HideForBooking.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.HideForBooking, parameters.HideForBooking);

        if (parameters.ConferenceAutoExit.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.ConferenceAutoExit, parameters.ConferenceAutoExit);
    }

    /// <summary>
    /// When the Audio group is null, yield break ends the sequence before any nested property is
    /// read, so no Audio fields are touched. The Video, Screens, Occupancy and Support builders
    /// follow the same pattern.
    /// </summary>
    private static IEnumerable<UpdateDefinition<KioskDaemon>> GetAudioSettingsUpdates(this KioskDaemonMassUpdateParameters parameters)
    {
        if (parameters.Audio == null)
            yield break;

        if (parameters.Audio.Ns.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Audio.Ns, parameters.Audio.Ns);

        if (parameters.Audio.Agc.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Audio.Agc, parameters.Audio.Agc);

        if (parameters.Audio.StartMuted.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Audio.StartMuted, parameters.Audio.StartMuted);

        if (parameters.Audio.DefaultSpeakerVolume.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Audio.DefaultSpeakerVolume, parameters.Audio.DefaultSpeakerVolume);
    }

    /// <summary>
    /// Video settings are written under Configuration.Video; the first three fields follow the
    /// usual HasValue rule.
    /// </summary>
    private static IEnumerable<UpdateDefinition<KioskDaemon>> GetVideoSettingsUpdates(this KioskDaemonMassUpdateParameters parameters)
    {
        if (parameters.Video == null)
            yield break;

        if (parameters.Video.StartMuted.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Video.StartMuted, parameters.Video.StartMuted);

        if (parameters.Video.WideCamera.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Video.WideCamera, parameters.Video.WideCamera);

        if (parameters.Video.SendVideoQuality.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Video.SendVideoQuality, parameters.Video.SendVideoQuality);

        // The pattern matches only when AutoScreenSharing is non-null and IsEnabled is false. A
        // true value or a null AutoScreenSharing yields no update here. The ! in the target path
        // only silences the nullability warning inside the expression.
        if (parameters.Video.AutoScreenSharing is {IsEnabled: false})
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Video.AutoScreenSharing!.IsEnabled, parameters.Video.AutoScreenSharing.IsEnabled);
    }

    /// <summary>
    /// Each of the two screen flags is written independently when it has a value.
    /// </summary>
    private static IEnumerable<UpdateDefinition<KioskDaemon>> GetScreensSettingsUpdates(this KioskDaemonMassUpdateParameters parameters)
    {
        if (parameters.Screens == null)
            yield break;

        if (parameters.Screens.UseSecondScreenForScreenShare.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Screens.UseSecondScreenForScreenShare, parameters.Screens.UseSecondScreenForScreenShare);

        if (parameters.Screens.EmbeddedControllerEnabled.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Screens.EmbeddedControllerEnabled, parameters.Screens.EmbeddedControllerEnabled);
    }

    /// <summary>
    /// Fast reservation, check-in and check-out are handled separately, so a request can change one
    /// without sending the others.
    /// </summary>
    private static IEnumerable<UpdateDefinition<KioskDaemon>> GetOccupancySettingsUpdates(this KioskDaemonMassUpdateParameters parameters)
    {
        if (parameters.Occupancy == null)
            yield break;

        if (parameters.Occupancy.IsFastReservationEnabled.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Occupancy.IsFastReservationEnabled, parameters.Occupancy.IsFastReservationEnabled);

        // CheckIn is an optional nested group, so it is null-checked before its six fields are
        // read. Each field that has a value becomes its own Set, giving zero to six updates.
        if (parameters.Occupancy.CheckIn != null)
        {
            if (parameters.Occupancy.CheckIn.IsEnabled.HasValue)
                yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Occupancy.CheckIn.IsEnabled, parameters.Occupancy.CheckIn.IsEnabled);

            if (parameters.Occupancy.CheckIn.IsSoundAlertEnabled.HasValue)
                yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Occupancy.CheckIn.IsSoundAlertEnabled, parameters.Occupancy.CheckIn.IsSoundAlertEnabled);

            if (parameters.Occupancy.CheckIn.TimeAfterEventStart.HasValue)
                yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Occupancy.CheckIn.TimeAfterEventStart, parameters.Occupancy.CheckIn.TimeAfterEventStart);

            if (parameters.Occupancy.CheckIn.TimeBeforeEventStart.HasValue)
                yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Occupancy.CheckIn.TimeBeforeEventStart, parameters.Occupancy.CheckIn.TimeBeforeEventStart);

            if (parameters.Occupancy.CheckIn.IsRemoveRecurrenceEnabled.HasValue)
                yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Occupancy.CheckIn.IsRemoveRecurrenceEnabled, parameters.Occupancy.CheckIn.IsRemoveRecurrenceEnabled);

            if (parameters.Occupancy.CheckIn.RecurrenceEventsSkipLimit.HasValue)
                yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Occupancy.CheckIn.RecurrenceEventsSkipLimit, parameters.Occupancy.CheckIn.RecurrenceEventsSkipLimit);
        }

        // This property pattern checks both that CheckOut is non-null and that IsEnabled has a
        // value, which matches the explicit checks used for CheckIn.
        if (parameters.Occupancy.CheckOut is {IsEnabled: not null})
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Occupancy.CheckOut.IsEnabled, parameters.Occupancy.CheckOut.IsEnabled);
    }

    /// <summary>
    /// The support flag follows the usual HasValue rule, but Description depends on the flag in the
    /// same request.
    /// </summary>
    private static IEnumerable<UpdateDefinition<KioskDaemon>> GetSupportSettingsUpdates(this KioskDaemonMassUpdateParameters parameters)
    {
        if (parameters.Support == null)
            yield break;

        if (parameters.Support.SupportRequestEnabled.HasValue)
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Support.SupportRequestEnabled, parameters.Support.SupportRequestEnabled);

        // Description is written only when this request also sets SupportRequestEnabled to true.
        // For example, {SupportRequestEnabled: true, Description: "x"} yields two Sets.
        // {SupportRequestEnabled: false, Description: "x"} or a Description with no flag yields
        // only the flag Set, or nothing at all, and the stored description is left as it was.
        if (parameters.Support is {SupportRequestEnabled: true, Description: not null})
            yield return Builders<KioskDaemon>.Update.Set(x => x.Configuration.Support.Description, parameters.Support.Description);
    }
}
