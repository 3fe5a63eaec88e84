/*
 * Mongo repository for KioskScreensaver documents, built on ExtendedRepository with the client
 * factory and MongoContext configuration. It declares no members of its own.
 */
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

using TelnoVik.Talk.Kiosk.Models.Screensaver;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskScreensaverRepository : ExtendedRepository<KioskScreensaver>, IKioskScreensaverRepository
    {
        public KioskScreensaverRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
            : base(clientFactory, configuration)
        {
        }
    }
}
