/*
 * Declares operations that block or unblock whiteboards per user or per domain, including keeping
 * a single active whiteboard or blocking all but the last.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.Whiteboards.Services.Limiting.Limits;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting
{
    public interface IWhiteboardBlocker
    {
        Task<bool> BlockActiveUserWhiteboard(string domainId, string userId);
        Task UnblockLastUserWhiteboard(string userId);
        /// <summary>
        /// userIdsWithLicense is optional and is null when omitted.
        /// </summary>
        Task SetSingleActiveWhiteboard(string domainId, IEnumerable<string>? userIdsWithLicense = null);
        Task UnblockDomainWhiteboards(string domainId);
        Task BlockDomainWhiteboards(string domainId);
        Task UnblockUserWhiteboards(string userId);
        Task BlockUserWhiteboardsExceptLast(string domainId, string userId);
        Task BlockUserWhiteboards(string domainId, string userId);
    }
}
