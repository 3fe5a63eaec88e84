namespace TelnoVik.Talk.Resources.Services;

/// <summary>
/// A service that serves resources of one type.
/// </summary>
public interface IResourceServiceBase
{
    ResourceType ResourceType { get; }
}
