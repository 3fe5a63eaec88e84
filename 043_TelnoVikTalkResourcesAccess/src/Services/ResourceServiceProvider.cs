/*
 * Resolves a resource service by interface type and ResourceType, searching every injected service
 * collection merged into one sequence.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.Talk.Resources.Services;

namespace TelnoVik.Talk.Resources.Access.Services;

public class ResourceServiceProvider : IResourceServiceProvider
{
    public ResourceServiceProvider(
        IEnumerable<IResourceServiceBase> resourceBaseServices,
        IEnumerable<IResourceService> resourceServices,
        IEnumerable<IResourceAccessService> accessServices,
        IEnumerable<IResourceAccessRequestService> accessRequestServices)
    {
        // Union removes an instance registered in several collections. Because it is lazy, the
        // merged sequence is re-enumerated on each lookup.
        _resourceServices = resourceBaseServices
                           .Union(resourceServices)
                           .Union(accessServices)
                           .Union(accessRequestServices);
    }

    public T GetResourceService<T>(ResourceType resourceType)
        where T : IResourceServiceBase
    {
        // The first service implementing T with a matching ResourceType wins. If none matches, a
        // NotImplementedException is thrown.
        var searchedService = _resourceServices
                              .OfType<T>()
                              .FirstOrDefault(x => x.ResourceType == resourceType);

        return searchedService ?? throw new System.NotImplementedException($"Сервис {typeof(T).Name} для ресурса {resourceType} не реализован");
    }

    private readonly IEnumerable<IResourceServiceBase> _resourceServices;
}
