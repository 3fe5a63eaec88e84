/*
 * Builds a MongoDB bulk-write update that sets IsBlocked on many whiteboards of one domain.
 */
using System.Collections.Generic;

using MongoDB.Driver;

using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Repositories;

namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Models;

public record BlockManyWhiteboardsModel(string DomainId, IEnumerable<string> WhiteboardKeys) : IWhiteboardModification
{
    /// <summary>
    /// Only non-removed, not-yet-blocked whiteboards whose Key is in WhiteboardKeys match; an empty
    /// key list matches none.
    /// </summary>
    public WriteModel<Whiteboard> ToWriteModel()
        => new UpdateManyModel<Whiteboard>(
            Builders<Whiteboard>.Filter.Where(w => w.DomainId == DomainId && WhiteboardKeys.Contains(w.Key) && !w.IsRemoved && !w.IsBlocked),
            Builders<Whiteboard>.Update.Set(x => x.IsBlocked, true));
}
