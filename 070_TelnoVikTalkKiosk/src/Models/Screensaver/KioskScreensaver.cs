/*
 * Stores uploaded kiosk screensavers per user domain and projects them into lighter records.
 * RichScreensaver keeps the upload date, while Screensaver keeps only key and path. Setters are
 * private, so entities are built only through Create.
 */
using Backyard.Data;

using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Models.Screensaver;

public class KioskScreensaver : IHasPrimaryKey<string>
{
    public string Id { get; private set; } = null!;

    public string DomainId { get; private set; } = null!;

    public string Key { get; private set; } = null!;

    public string FileName { get; private set; } = null!;

    public string Path { get; private set; } = null!;

    public DateTime UploadDate { get; private set; }

    /// <summary>
    /// Id is not assigned here. When uploadDate is omitted, the current UTC time is used.
    /// </summary>
    public static KioskScreensaver Create(UserDomain domain, string fileName, string key, string path, DateTime? uploadDate = null)
    {
        return new KioskScreensaver
               {
                   DomainId = domain.Id,
                   FileName = fileName,
                   Key = key,
                   Path = path,
                   UploadDate = uploadDate ?? DateTime.UtcNow,
               };
    }
}

/// <summary>
/// Inherits Key and Path from Screensaver, so a RichScreensaver can stand wherever a Screensaver is
/// expected.
/// </summary>
public record RichScreensaver(string Key, string Path, DateTime UploadDate) : Screensaver(Key, Path)
{
    public static RichScreensaver From(KioskScreensaver screensaver)
    {
        return new RichScreensaver(screensaver.Key, screensaver.Path, screensaver.UploadDate);
    }
}

public record Screensaver(string Key, string Path)
{
    public static Screensaver From(KioskScreensaver screensaver)
    {
        return new Screensaver(screensaver.Key, screensaver.Path);
    }
}
