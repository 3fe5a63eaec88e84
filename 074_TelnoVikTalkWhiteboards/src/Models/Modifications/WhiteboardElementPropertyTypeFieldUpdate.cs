/*
 * Turns a request to retype one stored property into a single-document update that matches the
 * element by Id. It changes only that property's "type" field and leaves its value and dates
 * untouched.
 */
using MongoDB.Driver;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Models.Modifications;

public record WhiteboardElementPropertyTypeFieldUpdate(string ElementId, string PropertyName, string NewElementType) : IWhiteboardElementModification
{
    public WriteModel<WhiteboardElement> ToWriteModel()
    {
        var filter = Builders<WhiteboardElement>.Filter.Eq(e => e.Id, ElementId);
        // PropertyName becomes a path segment under "props", so a name containing a dot would
        // address a deeper field.
        var update = Builders<WhiteboardElement>.Update.Set<string>($"props.{PropertyName}.type", NewElementType);
        return new UpdateOneModel<WhiteboardElement>(filter, update);
    }
}
