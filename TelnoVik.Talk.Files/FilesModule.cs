using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Files.Maps;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;

namespace TelnoVik.Talk.Files;

/// <summary>
/// File contents go to the host's Backyard file storage named "files"; their descriptions to MongoDB.
/// </summary>
public class FilesModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterMongoMap<Domain.File, FileMap>();
        dependencies.AddSingleton<IExtendedRepository<Domain.File>, ExtendedRepository<Domain.File>>();
        dependencies.AddSingleton<IFilesService, FilesService>();
    }
}
