/*
 * Builds a MongoDB bulk-write update clearing IsBlocked on one whiteboard chosen by domain and
 * key.
 */
using MongoDB.Driver;

using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Repositories;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Models;

public record UnblockSingleWhiteboardModel(string DomainId, string WhiteboardKey) : IWhiteboardModification
{
    /// <summary>
    /// Removed or already-unblocked state is not filtered, and UpdateOneModel changes at most one
    /// matching document.
    /// </summary>
    public WriteModel<Whiteboard> ToWriteModel()
        => new UpdateOneModel<Whiteboard>(
            Builders<Whiteboard>.Filter.Where(w => w.DomainId == DomainId && w.Key == WhiteboardKey),
            Builders<Whiteboard>.Update.Set(w => w.IsBlocked, false));
}
