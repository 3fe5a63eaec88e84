/*
 * Database context for the transcript data. It passes its client factory and its own typed
 * configuration straight to MongoContext, and the repositories here are built with the same
 * configuration type.
 */
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

namespace TelnoVik.Talk.SpeechCore.Transcript.Repositories;

public class TranscriptMongoContext(IMongoClientFactory clientFactory,
                                    IMongoDbContextConfiguration<TranscriptMongoContext> configuration)
    : MongoContext(clientFactory, configuration)
{
}
