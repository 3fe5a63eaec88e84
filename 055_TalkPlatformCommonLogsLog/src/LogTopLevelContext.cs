/*
 * A Serilog enricher that holds a mutable name-to-value map and adds each entry to a log event
 * only when the event lacks a property of that name. Set, the indexer and Remove edit the map
 * afterwards. The shared Dummy instance has no map, so every one of its members does nothing.
 */
using Serilog.Core;
using Serilog.Events;

namespace Talk.Platform.Common.Logs.Log;

/// <summary>
///    プロパティを保持するエンリッチャーです。<br/>
///    すでに存在するプロパティがログイベントに指定されている場合は上書きしません。<br/>
/// </summary>
public class LogTopLevelContext : ILogEventEnricher
{
    private readonly Dictionary<string, object> _properties;

    internal LogTopLevelContext(IEnumerable<(string name, object? value)> properties)
    {
        _properties = new Dictionary<string, object>();
        // The constructor stores every value as given, including null or empty ones that Set would
        // skip. For duplicate names, the last value wins.
        foreach (var (name, value) in properties) _properties[name] = value!;
    }

    // ダミーインスタンス用コンストラクタ
    private LogTopLevelContext() => _properties = null!;

    public bool IsDummy => _properties == null;

    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        if (IsDummy) return;
        foreach (var (name, value) in _properties)
        {
            var enrichProperty = propertyFactory.CreateProperty(name, value);
            // A property already on the event, such as one from the message template, takes
            // priority over this value.
            logEvent.AddPropertyIfAbsent(enrichProperty);
        }
    }

    public LogTopLevelContext Set(string name, object? value)
    {
        // Null or empty-string values are ignored and don't remove an entry that is already
        // stored.
        if (IsDummy || value is null or string { Length: 0 }) return this;
        _properties[name] = value;
        return this;
    }
    public LogTopLevelContext Set(params (string name, object? value)[] nameValues) => Set((IEnumerable<(string name, object? value)>)nameValues);
    public LogTopLevelContext Set(IEnumerable<(string name, object? value)> nameValues)
    {
        if (IsDummy) return this;
        foreach (var (name, value) in nameValues) Set(name, value);
        return this;
    }
    /// <summary>
    /// The indexer is write-only and goes through Set, so the same skipping rules apply.
    /// </summary>
    public object? this[string name] { set => Set(name, value); }
    public void Remove(params string[] names)
    {
        if (IsDummy) return;
        foreach (var name in names) _properties.Remove(name);
    }
    public static LogTopLevelContext Dummy = new();
}
