/*
 * Manages screensaver files for a domain, where Create registers a file name and file key. Find
 * resolves screensavers for one kiosk token, while FindAll returns RichScreensaver records.
 * FindByKey may return null, and AvailableScreensaverCount returns an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.Kiosk.Models.Screensaver;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Services
{
    public interface IKioskScreensaverService
    {
        Task<KioskScreensaver> Create(UserDomain domain, string fileName, string fileKey);
        Task<int> AvailableScreensaverCount(UserDomain domain);
        Task<IEnumerable<Screensaver>> Find(UserDomain domain, string kioskToken);
        Task<IEnumerable<RichScreensaver>> FindAll(UserDomain domain);
        Task<KioskScreensaver?> FindByKey(UserDomain domain, string key);
        Task Delete(KioskScreensaver screensaver);
    }
}
