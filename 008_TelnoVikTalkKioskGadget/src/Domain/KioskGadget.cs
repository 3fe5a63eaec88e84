/*
 * Holds a kiosk gadget tied to a user domain and a kiosk, with its access token, sync details and
 * activity status. The public factory builds a gadget in the NotActivated state, and the other
 * methods change state through private setters. IsLaunched reads the last sync time to decide
 * whether the gadget is live.
 */
using System;

using Backyard.Data;

using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Gadget.Domain;

public class KioskGadget : IHasPrimaryKey<string>
{
    internal KioskGadget()
    {
    }

    public string Id { get; private set; }
    public string DomainId { get; private set; }
    public string Key { get; private set; }
    /// <summary>
    /// Token is the only publicly settable property; the public Create fills it with a generated
    /// value, while the internal factory leaves it null.
    /// </summary>
    public string Token { get; set; }

    public string KioskId { get; private set; }
    public KioskGadgetType Type { get; private set; }
    public string Title { get; private set; }
    public string MachineName { get; private set; }
    public string Version { get; private set; }
    public string FrontVersion { get; private set; }
    public DateTime? LastSyncTime { get; private set; }
    public KioskGadgetStatus Status { get; private set; }
    public string[] WallpaperKeys { get; private set; }
    /// <summary>
    /// IsLaunched treats a gadget as live for five heartbeat intervals, which is five minutes at
    /// this one-minute rate.
    /// </summary>
    public static readonly TimeSpan KioskGadgetHeartbeatRate = TimeSpan.FromMinutes(1);

    public bool IsLaunched()
    {
        // Example: at 12:10 UTC the threshold is 12:05, so a sync at 12:06 counts as launched and
        // one at 12:04 does not; a null LastSyncTime compares false.
        var syncInterval = DateTime.UtcNow.Subtract(KioskGadgetHeartbeatRate * 5);

        return LastSyncTime > syncInterval;
    }

    public DateTime CreatedDate { get; private set; }

    /// <summary>
    /// Id stays null here and the Mongo mapping's ObjectId generator fills it on insert; the key is
    /// stored as given, not lowercased.
    /// </summary>
    public static KioskGadget Create(UserDomain domain, string kioskId, string key, KioskGadgetType type, string title, string[] wallpaperKeys)
    {
        return new KioskGadget
            {
                DomainId = domain.Id,
                KioskId = kioskId,
                Key = key,
                Token = IdGenerator.Generate(30),
                Type = type,
                Title = title,
                Status = KioskGadgetStatus.NotActivated,
                WallpaperKeys = wallpaperKeys,
                CreatedDate = DateTime.UtcNow
            };
    }

    public void Update(KioskGadgetType type, string title, string[] wallpaperKeys)
    {
        Type = type;
        Title = title;
        WallpaperKeys = wallpaperKeys;
    }

    /// <summary>
    /// Each sync refreshes LastSyncTime, which keeps IsLaunched true.
    /// </summary>
    public void ModifyForSync(string machineName, string version, string frontVersion)
    {
        MachineName = machineName;
        Version = version;
        FrontVersion = frontVersion;
        LastSyncTime = DateTime.UtcNow;
    }

    public void ModifyActivityStatus(KioskGadgetStatus status)
    {
        Status = status;
    }

    /// <summary>
    /// The title defaults to empty, the status to NotActivated and the type to Unknown. Token and
    /// WallpaperKeys stay null, and the key is lowercased, so a null key throws.
    /// </summary>
    internal static KioskGadget Create(
        UserDomain domain,
        string key,
        string id,
        string kioskId,
        string machineName = null,
        string title = null,
        string version = null,
        DateTime? lastSyncTime = null,
        KioskGadgetStatus? status = null,
        KioskGadgetType? type = null
    )
    {
        return new KioskGadget
            {
                DomainId = domain.Id,
                Key = key.ToLower(),
                Id = id,
                KioskId = kioskId,
                MachineName = machineName,
                Title = title ?? string.Empty,
                Version = version,
                Status = status ?? KioskGadgetStatus.NotActivated,
                Type = type ?? KioskGadgetType.Unknown,
                LastSyncTime = lastSyncTime,
                CreatedDate = DateTime.UtcNow
            };
    }
}
