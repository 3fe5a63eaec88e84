/*
 * Declares a store of pending whiteboard update packages that can be added, listed and removed. It
 * also yields update groups for a given domain and board.
 */
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Server.Entities;

namespace TelnoVik.Talk.Whiteboards.Server.Pools;

public interface IWhiteboardUpdatePool
{
    void AddPackage(WhiteboardUpdatePackage package);
    IEnumerable<WhiteboardUpdatePackage> GetPackages();
    void RemovePackage(WhiteboardUpdatePackage package);
    IEnumerable<WhiteboardUpdateGroup> GetUpdateGroups(string domainId, string whiteboardKey);
}
