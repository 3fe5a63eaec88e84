/*
 * Looks up cached room details by domain and room name.
 */
using System.Threading.Tasks;

namespace TelnoVik.Talk.Dlp.EventsProducers.Cache;

public interface IRoomsCache
{
    Task<RoomCacheEntry> Get(string domainId, string roomName);
}
