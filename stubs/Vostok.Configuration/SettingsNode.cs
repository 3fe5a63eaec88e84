// Stand-in for Vostok.Configuration.Abstractions: the settings tree that sources give and providers bind.
namespace Vostok.Configuration.Abstractions;

public interface ISettingsNode
{
    string? Name { get; }

    /// <summary>The node's own value; a node with exactly one child value also gives that value here.</summary>
    string? Value { get; }

    IEnumerable<ISettingsNode> Children { get; }

    /// <summary>The child of that name (case-insensitive), or null.</summary>
    ISettingsNode? this[string name] { get; }
}

public class SettingsNode : ISettingsNode
{
    private readonly IReadOnlyList<ISettingsNode> children;

    public SettingsNode(string? name, string? value, IReadOnlyList<ISettingsNode>? children = null)
    {
        Name = name;
        this.children = children ?? Array.Empty<ISettingsNode>();
        Value = value ?? (this.children is [{Name: null} single] ? single.Value : null);
    }

    public string? Name { get; }
    public string? Value { get; }
    public IEnumerable<ISettingsNode> Children => children;

    public ISettingsNode? this[string name] =>
        children.FirstOrDefault(child => string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase));
}

public interface IConfigurationSource
{
    /// <summary>Current settings, or null when the source has none.</summary>
    ISettingsNode? Get();
}

public interface IConfigurationProvider
{
    /// <summary>Reads the source set for TSettings now and binds it; members the source lacks keep their defaults.</summary>
    TSettings Get<TSettings>();

    /// <summary>A provider like this one that reads TSettings from the given source.</summary>
    IConfigurationProvider WithSourceFor<TSettings>(IConfigurationSource source);
}
