using TelnoVik.Talk.Kiosk.Models.Screensaver;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Domain;

/// <summary>
/// Adds no members; gives screensaver storage its own injectable type.
/// </summary>
public interface IKioskScreensaverRepository : IExtendedRepository<KioskScreensaver>
{
}
