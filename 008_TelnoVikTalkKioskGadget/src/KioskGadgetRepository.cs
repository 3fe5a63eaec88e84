/*
 * Gives MongoDB storage for KioskGadget entities, taking all data access from ExtendedRepository
 * and exposing it through IKioskGadgetRepository.
 */
using MongoDB.Driver;
using MongoDB.Bson;

using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Kiosk.Gadget.Domain;

namespace TelnoVik.Talk.Kiosk.Gadget;

internal class KioskGadgetRepository : ExtendedRepository<TelnoVik.Talk.Kiosk.Gadget.Domain.KioskGadget>, IKioskGadgetRepository
{
    /// <summary>
    /// Hands the client factory and context configuration straight to the base class.
    /// </summary>
    public KioskGadgetRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
        : base(clientFactory, configuration)
    {
    }
}
