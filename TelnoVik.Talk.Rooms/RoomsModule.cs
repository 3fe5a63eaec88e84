/*
 * Registers the Room class map, then a singleton repository for rooms and the singleton name
 * lookup that reads rooms through that repository.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Rooms.Entities;
using TelnoVik.Talk.Rooms.Maps;
using TelnoVik.Talk.Rooms.Services;

namespace TelnoVik.Talk.Rooms;

public class RoomsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<Room, RoomMap>();
        dependencies.AddSingleton<IExtendedRepository<Room>, ExtendedRepository<Room>>();
        dependencies.AddSingleton<IRoomGetService, RoomGetService>();
    }
}
