/*
 * Mongo repository for KioskGroup on ExtendedRepository, configured through MongoContext; it
 * declares no extra members.
 */
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskGroupRepository : ExtendedRepository<KioskGroup>, IKioskGroupRepository
    {
        public KioskGroupRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
            : base(clientFactory, configuration)
        {
        }
    }

}
