/*
 * Turns one changed property into a single-document update matched by element Id. The whole
 * property subdocument under "props" is replaced, and the element's ModifyDate is set to the
 * property's. A "deleted" property is also copied to the element's top-level Deleted field.
 */
using MongoDB.Driver;

using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Properties.Values;

namespace TelnoVik.Talk.Whiteboards.Models.Modifications;

public record WhiteboardElementPropertyUpdate(WhiteboardElementKey ElementKey, string ElementId, WhiteboardSingleProperty Property) : IWhiteboardCacheApplicableElementModification
{
    public WriteModel<WhiteboardElement> ToWriteModel()
    {
        var filter = Builders<WhiteboardElement>.Filter.Eq(e => e.Id, ElementId);
        var update = Builders<WhiteboardElement>.Update.Set($"props.{Property.Name}", Property)
                                                .Set(e => e.ModifyDate, Property.ModifyDate);
        // Both the name "deleted" and a bool simple value must match; a "deleted" property holding
        // any other value kind leaves the top-level Deleted field unchanged.
        if (Property is {Name: "deleted", Value: WhiteboardSimplePropertyValue<bool> deletedValue})
            update = update.Set(e => e.Deleted, deletedValue.Value);

        return new UpdateOneModel<WhiteboardElement>(filter, update);
    }
}
