/*
 * Names the modules a module needs; ModuleManager configures them first, and several attributes on
 * one class add up.
 */
namespace Backyard.Modules;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class DependsOnAttribute : Attribute
{
    public DependsOnAttribute(params Type[] dependencies)
    {
        Dependencies = dependencies;
    }

    public Type[] Dependencies { get; }
}
