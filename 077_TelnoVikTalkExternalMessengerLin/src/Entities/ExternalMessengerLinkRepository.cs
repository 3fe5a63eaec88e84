/*
 * Reads and creates links from a domain's external source to a messenger room, matching on domain
 * id, source type and source key together. Get only reads, while GetOrCreate finds or inserts in
 * one find-and-update call, so callers need no separate existence check.
 */
using Backyard.Data.Extensions;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

using MongoDB.Driver;

using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.ExternalMessengerLinks.Entities;

internal class ExternalMessengerLinkRepository : ExtendedRepository<ExternalMessengerLink>, IExternalMessengerLinkRepository
{
    public ExternalMessengerLinkRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
        : base(clientFactory, configuration)
    {
    }

    public async Task<ExternalMessengerLink> Get(string domainId, ExternalMessengerSource source, CancellationToken cancellationToken = default)
    {
        // Returns null when nothing matches; if several documents match, the first one found is
        // returned.
        return await GetAll()
            .FirstOrDefaultAsync(x => x.DomainId == domainId && x.SourceType == source.Type && x.SourceKey == source.Key, cancellationToken);
    }

    public async Task<ExternalMessengerLink> GetOrCreate(string domainId, ExternalMessengerSource source, string messengerRoomId)
    {
        var filter = Builders<ExternalMessengerLink>.Filter
                     .Eq(x => x.DomainId, domainId)
                     .Eq(x => x.SourceType, source.Type)
                     .Eq(x => x.SourceKey, source.Key);

        // SetOnInsert applies only when the upsert inserts, so an existing link keeps its original
        // room and messengerRoomId is ignored.
        var update = Builders<ExternalMessengerLink>.Update
                     .SetOnInsert(x => x.DomainId, domainId)
                     .SetOnInsert(x => x.SourceType, source.Type)
                     .SetOnInsert(x => x.SourceKey, source.Key)
                     .SetOnInsert(x => x.MessengerRoomId, messengerRoomId);

        var options = new FindOneAndUpdateOptions<ExternalMessengerLink>
                      {
                          IsUpsert = true,
                          ReturnDocument = ReturnDocument.After
                      };

        return await FindOneAndUpdate(filter, update, null, options);
    }
}
