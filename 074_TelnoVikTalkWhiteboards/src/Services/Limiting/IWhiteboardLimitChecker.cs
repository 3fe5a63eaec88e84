/*
 * Declares lookups that return a WhiteboardLimit for a whole domain or for one user.
 */
using System.Threading.Tasks;

using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Whiteboards.Services.Limiting.Limits;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting
{
    public interface IWhiteboardLimitChecker
    {
        Task<WhiteboardLimit> GetDomainWhiteboardsLimit(UserDomain domain);
        Task<WhiteboardLimit> GetUserWhiteboardsLimit(UserDomain domain, string userId);
        /// <summary>
        /// This overload takes only a user id, with no UserDomain to scope the lookup.
        /// </summary>
        Task<WhiteboardLimit> GetUserWhiteboardsLimit(string userId);
    }
}
