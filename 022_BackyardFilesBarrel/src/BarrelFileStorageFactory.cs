/*
 * Hands out one file storage per configured container, built on first request and then reused. The
 * constructor checks the host and indexes containers by name. GetStorage rejects unknown names,
 * and CreateFileStorage joins the shared host, environment name and timeout with the container's
 * own name and API key into a new Barrel client.
 */
using System.Collections.Concurrent;
using Backyard.Barrel.Client;
using Microsoft.Extensions.Options;

namespace Backyard.Files.Barrel;

public class BarrelFileStorageFactory : IFileStorageFactory
{
    private readonly BarrelModuleConfiguration _config;

    private readonly ConcurrentDictionary<string, IFileStorage> _storages = new();
    private readonly Dictionary<string, ContainerConfiguration> _containers;

    public BarrelFileStorageFactory(IOptions<BarrelModuleConfiguration> config)
    {
        var configuration = config.Value;
        if (string.IsNullOrWhiteSpace(configuration.Host))
        {
            throw new ArgumentException("Empty host in config", nameof(config));
        }

        _config = configuration;
        // ToDictionary throws if two containers share a name or a name is null, so such
        // configuration fails when the factory is built.
        _containers = configuration.Containers.ToDictionary(x => x.ContainerName, x => x);
    }

    public IFileStorage GetStorage(string storageName)
    {
        if (!_containers.ContainsKey(storageName))
        {
            throw new ArgumentException("Barrel container with name '" + storageName + "' not configured!",
                nameof(storageName));
        }

        // GetOrAdd keeps one storage per name; concurrent first calls may build more than one, but
        // only one is kept and returned.
        return _storages.GetOrAdd(storageName, CreateFileStorage);
    }

    private IFileStorage CreateFileStorage(string storageName)
    {
        var storage = _containers[storageName];
        var barrelConfig = new DefaultBarrelClientConfiguration
        {
            Host = _config.Host,
            SdEnvironmentName = _config.SdEnvironmentName,
            ApiKey = storage.ApiKey,
            ContainerName = storage.ContainerName
        };
        if (_config.RequestTimeout.HasValue)
        {
            barrelConfig.RequestTimeout = _config.RequestTimeout.Value;
        }

        var barrelClient = new BarrelClient(barrelConfig);
        return new BarrelFileStorage(barrelClient);
    }
}
