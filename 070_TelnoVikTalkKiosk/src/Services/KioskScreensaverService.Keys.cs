using TelnoVik.Talk.Kiosk.Models.Screensaver;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Services;

public partial class KioskScreensaverService
{
    private IEnumerable<Screensaver> FindKioskScreensaversByKeys(UserDomain domain, string[] keys)
    {
        // ToList runs the store query before Screensaver.From, so the mapping happens in memory
        // rather than in the query.
        return _repository.GetAll().Where(x => x.DomainId == domain.Id && keys.Contains(x.Key)).ToList().Select(Screensaver.From);
    }
}
