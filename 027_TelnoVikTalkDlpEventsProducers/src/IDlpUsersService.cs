/*
 * Contract for resolving DLP users from WebSocket user info, platform user info, a user id, or a
 * domain and user key.
 */
using System.Threading.Tasks;
using TelnoVik.Talk.Dlp.Common.Models.Vcs;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Dlp.EventsProducers;

public interface IDlpUsersService
{
    Task<DlpUser?> GetDlpUser(WsUserInfo userInfo);
    Task<DlpUser?> GetDlpUser(UserInfo userInfo);
    Task<DlpUser?> GetDlpUser(string userId);
    Task<DlpUser?> GetDlpUserByKey(string domainId, string userKey);
}
