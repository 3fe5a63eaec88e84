/*
 * Stores kiosk wallpapers per user domain with their source, default-enabled flag and modification
 * time. They map to output records: RichWallpaper carries the stored fields other than Id,
 * DomainId and FileName, Wallpaper carries only key and path, and WallpaperInfo wraps an array of
 * plain wallpapers.
 */
using Backyard.Data;

using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Models.Wallpaper;

public class KioskWallpaper : IHasPrimaryKey<string>
{
    public string Id { get; private set; } = null!;

    public string DomainId { get; private set; } = null!;

    public string Key { get; private set; } = null!;

    public string FileName { get; private set; } = null!;

    public string Path { get; private set; } = null!;

    public KioskWallpaperSource Source { get; private set; }

    public DateTime UploadDate { get; private set; }

    public bool IsEnabledByDefault { get; private set; }

    /// <summary>
    /// Null until SetIsEnabledByDefault is first called, because Create never sets it.
    /// </summary>
    public DateTime? Modified { get; private set; }

    /// <summary>
    /// By default the wallpaper is not enabled and the upload time is the current UTC time. Id is
    /// not assigned here.
    /// </summary>
    public static KioskWallpaper Create(UserDomain domain, string fileName, string key, string path, KioskWallpaperSource source, bool isEnabledByDefault = false, DateTime? uploadDate = null)
    {
        return new KioskWallpaper
               {
                   DomainId = domain.Id,
                   FileName = fileName,
                   Key = key,
                   Path = path,
                   Source = source,
                   IsEnabledByDefault = isEnabledByDefault,
                   UploadDate = uploadDate ?? DateTime.UtcNow,
               };
    }

    /// <summary>
    /// Stamps Modified with the current UTC time on every call, even when the flag value stays the
    /// same.
    /// </summary>
    public void SetIsEnabledByDefault(bool isEnabledByDefault)
    {
        IsEnabledByDefault = isEnabledByDefault;
        Modified = DateTime.UtcNow;
    }
}

/// <summary>
/// Modified here is null for a wallpaper whose flag was never changed after creation.
/// </summary>
public record RichWallpaper(string Key, string Path, KioskWallpaperSource Source, bool IsEnabledByDefault, DateTime UploadDate, DateTime? Modified) : Wallpaper(Key, Path)
{
    public static RichWallpaper From(KioskWallpaper wallpaper)
    {
        return new RichWallpaper(wallpaper.Key, wallpaper.Path, wallpaper.Source, wallpaper.IsEnabledByDefault, wallpaper.UploadDate, wallpaper.Modified);
    }
}

public record Wallpaper(string Key, string Path)
{
    public static Wallpaper From(KioskWallpaper wallpaper)
    {
        return new Wallpaper(wallpaper.Key, wallpaper.Path);
    }
}

public record WallpaperInfo(Wallpaper[] Items);
