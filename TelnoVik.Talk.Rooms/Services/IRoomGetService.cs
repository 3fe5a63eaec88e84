using TelnoVik.Talk.Rooms.Entities;

namespace TelnoVik.Talk.Rooms.Services;

public interface IRoomGetService
{
    /// <summary>
    /// Null when the domain has no room of that name.
    /// </summary>
    Task<Room?> GetByName(string domainId, string roomName);
}

public class RoomGetService(TelnoVik.Talk.MongoDb.Extensions.IExtendedRepository<Room> rooms) : IRoomGetService
{
    public async Task<Room?> GetByName(string domainId, string roomName) =>
        (await rooms.Find(MongoDB.Driver.Builders<Room>.Filter.Where(r => r.DomainId == domainId && r.Name == roomName))).FirstOrDefault();
}
