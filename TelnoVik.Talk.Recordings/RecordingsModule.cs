/*
 * Registers the recording map, a singleton recordings repository and a singleton
 * RecordingsService, so recording lookups share one repository.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.Recordings.Domain;
using TelnoVik.Talk.Recordings.Maps;
using TelnoVik.Talk.Recordings.Services;

namespace TelnoVik.Talk.Recordings;

public class RecordingsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<ConferenceRecording, ConferenceRecordingMap>();
        dependencies.AddSingleton<IExtendedRepository<ConferenceRecording>, ExtendedRepository<ConferenceRecording>>();
        dependencies.AddSingleton<IRecordingsService, RecordingsService>();
    }
}
