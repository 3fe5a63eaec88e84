/*
 * Declares revocation of the whiteboard license for one user or for a batch of users within a
 * domain.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting
{
    public interface IWhiteboardLicenseRevoker
    {
        Task RevokeUsersLicense(string domainId, IEnumerable<string> userIds);
        Task RevokeUserLicense(string domainId, string userId);
    }
}
