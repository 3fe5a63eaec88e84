/*
 * Builds a MongoDB bulk-write update clearing IsBlocked across one domain's whiteboards.
 */
using MongoDB.Driver;

using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Repositories;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Models;

public record UnblockDomainWhiteboardsModel(string DomainId) : IWhiteboardModification
{
    /// <summary>
    /// Removed whiteboards are excluded by the filter, so any that are blocked stay blocked.
    /// </summary>
    public WriteModel<Whiteboard> ToWriteModel()
        => new UpdateManyModel<Whiteboard>(
            Builders<Whiteboard>.Filter.Where(w => w.DomainId == DomainId && !w.IsRemoved && w.IsBlocked),
            Builders<Whiteboard>.Update.Set(x => x.IsBlocked, false));
}
