using Backyard.Data;
using Backyard.Data.MongoDb;

namespace TelnoVik.Talk.MongoDb.Extensions;

/// <summary>
/// The extended repository on the registered main context, sharing its client instead of building one.
/// </summary>
public class CoreExtendedRepository<T>(MongoContext db) : ExtendedRepository<T>(db)
    where T : class, IHasPrimaryKey<string>
{
}
