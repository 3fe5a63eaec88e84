/*
 * Mongo repository for KioskRecurrenceEventCancellation, built on ExtendedRepository with the
 * client factory and MongoContext configuration. It adds no members.
 */
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskRecurrenceEventCancellationRepository : ExtendedRepository<KioskRecurrenceEventCancellation>, IKioskRecurrenceEventCancellationRepository
    {
        public KioskRecurrenceEventCancellationRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
            : base(clientFactory, configuration)
        {
        }
    }
}
