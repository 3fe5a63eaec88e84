/*
 * Mongo repository for KioskNewsItem on ExtendedRepository, configured through MongoContext; it
 * adds no members.
 */
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskNewsItemsRepository : ExtendedRepository<KioskNewsItem>, IKioskNewsItemsRepository
    {
        public KioskNewsItemsRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
            : base(clientFactory, configuration)
        {
        }
    }
}
