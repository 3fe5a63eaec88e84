/*
 * Stores one license token per installation: SaveSingleAsync first deletes every document whose Id
 * differs from installationId, then upserts the document for that installation, so after the call
 * finishes the collection holds only that installation's token.
 */
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;
using MongoDB.Driver;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.OnPrem;

namespace TelnoVik.Talk.SpeechCore.Transcript.Repositories
{
    internal class OnPremLicenseTokenRepository : ExtendedRepository<OnPremLicenseToken>, IOnPremLicenseTokenRepository
    {
        public OnPremLicenseTokenRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<TranscriptMongoContext> configuration)
            : base(clientFactory, configuration)
        {
        }

        public async Task SaveSingleAsync(string installationId, string token)
        {
            await Entities.DeleteManyAsync(
                Builders<OnPremLicenseToken>.Filter.Ne(x => x.Id, installationId));
            // With the upsert option, the first save inserts the document and later saves
            // overwrite its Token, so repeated calls with the same installationId do not create
            // duplicates.
            await Entities.ReplaceOneAsync(
                Builders<OnPremLicenseToken>.Filter.Eq(x => x.Id, installationId),
                new OnPremLicenseToken
                {
                    Id = installationId,
                    Token = token
                },
                new ReplaceOptions {IsUpsert = true});
        }
    }
}
