/*
 * An element change that converts itself into one MongoDB WriteModel for the element collection.
 */
using MongoDB.Driver;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Models.Modifications;

public interface IWhiteboardElementModification
{
    WriteModel<WhiteboardElement> ToWriteModel();
}
