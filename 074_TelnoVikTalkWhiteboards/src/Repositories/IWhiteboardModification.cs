/*
 * A board-level change that converts itself into a MongoDB write model.
 */
using MongoDB.Driver;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Repositories;

public interface IWhiteboardModification
{
    WriteModel<Whiteboard> ToWriteModel();
}
