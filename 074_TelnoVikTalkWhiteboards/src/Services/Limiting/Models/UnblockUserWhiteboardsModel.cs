/*
 * Builds a MongoDB bulk-write update clearing IsBlocked on whiteboards created by one user.
 */
using MongoDB.Driver;

using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Repositories;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Models;

public record UnblockUserWhiteboardsModel(string UserId) : IWhiteboardModification
{
    /// <summary>
    /// DomainId is not filtered, so blocked, non-removed whiteboards by this creator in every
    /// domain match.
    /// </summary>
    public WriteModel<Whiteboard> ToWriteModel()
        => new UpdateManyModel<Whiteboard>(
            Builders<Whiteboard>.Filter.Where(w => w.CreatedBy.Id == UserId && !w.IsRemoved && w.IsBlocked),
            Builders<Whiteboard>.Update.Set(x => x.IsBlocked, false));
}
