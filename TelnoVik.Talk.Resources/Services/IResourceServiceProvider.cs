namespace TelnoVik.Talk.Resources.Services;

public interface IResourceServiceProvider
{
    /// <summary>
    /// The registered service of kind T for the resource type.
    /// </summary>
    T GetResourceService<T>(ResourceType resourceType)
        where T : IResourceServiceBase;
}
