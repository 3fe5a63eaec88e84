// Stand-in for Vostok.Context: properties that flow with the async call.
using System.Collections.Immutable;

namespace Vostok.Context;

public static class FlowingContext
{
    public static IContextProperties Properties { get; } = new ContextProperties();
}

public interface IContextProperties
{
    IReadOnlyDictionary<string, object?> Current { get; }
    T? Get<T>(string name, T? defaultValue = default);
    void Set(string name, object? value);
}

internal class ContextProperties : IContextProperties
{
    private readonly AsyncLocal<ImmutableDictionary<string, object?>> current = new();

    public IReadOnlyDictionary<string, object?> Current => current.Value ?? ImmutableDictionary<string, object?>.Empty;

    public T? Get<T>(string name, T? defaultValue = default) =>
        current.Value != null && current.Value.TryGetValue(name, out var value) && value is T typed ? typed : defaultValue;

    public void Set(string name, object? value) =>
        current.Value = (current.Value ?? ImmutableDictionary<string, object?>.Empty).SetItem(name, value);
}
