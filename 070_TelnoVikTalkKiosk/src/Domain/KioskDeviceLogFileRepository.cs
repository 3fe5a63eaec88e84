/*
 * Mongo repository for KioskDeviceLogFile, built on ExtendedRepository with the client factory and
 * MongoContext configuration. It adds no members of its own.
 */
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskDeviceLogFileRepository : ExtendedRepository<KioskDeviceLogFile>, IKioskDeviceLogFileRepository
    {
        public KioskDeviceLogFileRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
            : base(clientFactory, configuration)
        {
        }
    }
}
