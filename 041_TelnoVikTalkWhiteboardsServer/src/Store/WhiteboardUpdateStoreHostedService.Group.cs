using TelnoVik.Talk.Whiteboards.Server.Cache;
using TelnoVik.Talk.Whiteboards.Properties;

namespace TelnoVik.Talk.Whiteboards.Server.Store;

public partial class WhiteboardUpdateStoreHostedService
{
    /// <summary>
    /// A group property names no element and carries no value, so it adds nothing to the snapshot.
    /// </summary>
    private static void MergeGroupProperty(WhiteboardsMergeSnapshot mergeSnapshots, string domainId, string boardId, WhiteboardGroupProperty applicableProperty)
    {
    }
}
