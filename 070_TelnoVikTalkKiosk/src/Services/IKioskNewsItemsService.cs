/*
 * Creates kiosk news items of a KioskNewsType for a domain and kiosk, with an optional comment.
 * Get reads items by a long timestamp, an array of types and a limit. GetLastTimestamp returns
 * null when it has no timestamp to report.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk.Services
{
    public interface IKioskNewsItemsService
    {
        Task<KioskNewsItem> Create(string domainId,
                                   string kioskId,
                                   KioskNewsType type,
                                   string? comment = null);

        Task<IReadOnlyCollection<KioskNewsItem>> Get(string domainId,
                                                     long timestamp,
                                                     KioskNewsType[] types,
                                                     int limit);

        Task<long?> GetLastTimestamp(string domainId);
    }
}
