/*
 * Configures the shared ResourceAccessRequestService for whiteboards: the base class gets the
 * access request repository, and this class sets the resource type to Whiteboard and the access
 * request expiry to 30 days.
 */
using MongoDB.Driver;

using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Access;
using TelnoVik.Talk.Resources.Access.Services;

namespace TelnoVik.Talk.Whiteboards.Services;

public class WhiteboardsResourceAccessRequestService : ResourceAccessRequestService
{
    public WhiteboardsResourceAccessRequestService(IExtendedRepository<ResourceAccessRequest> accessRequestsRepository) : base(accessRequestsRepository)
    {
    }

    protected override TimeSpan AccessRequestExpiration => TimeSpan.FromDays(30);
    public override ResourceType ResourceType => ResourceType.Whiteboard;
}
