/*
 * Pushes named properties onto Serilog's LogContext for as long as the scope lives. It keeps each
 * disposable that a push returns and disposes them on Dispose. Every Create overload ends up
 * calling the constructor, which adds the given pairs.
 */
using Serilog.Context;

namespace Talk.Platform.Common.Logs.Log;

/// <summary>
///    ログスコープを表し、ログスコープが有効な場合にネストされたログメッセージに<br/>
///    指定したプロパティをスコープのライフタイム中に付加するクラスです。<br/>
/// </summary>
public class LogContextScope : IDisposable
{
    private readonly List<IDisposable> _disposables = [];

    private LogContextScope(params (string name, object? value)[] nameValues) => Add(nameValues);
    // LogContext.PushPropertyは、プッシュ順序の逆でポップする必要がある
    public void Dispose()
    {
        // Reversed in place, so the property pushed last is popped first.
        _disposables.Reverse();
        foreach (var disposable in _disposables) disposable.Dispose();
    }
    public LogContextScope Add(params (string name, object? value)[] nameValues)
    {
        foreach (var (name, value) in nameValues) Add(name, value);
        return this;
    }
    public LogContextScope Add(string name, object? value)
    {
        // Null or empty-string values push nothing, so no disposable is kept for them.
        if (value is null or string { Length: 0 }) return this;

        var disposable = LogContext.PushProperty(name, value);
        _disposables.Add(disposable);
        return this;
    }
    public static LogContextScope Create(params (string name, object? value)[] nameValues) => new(nameValues);
    public static LogContextScope Create(string name, object? value) => new([(name, value)]);
    public static LogContextScope Create(IEnumerable<(string name, object? value)> nameValues) => Create(nameValues.ToArray());
    /// <summary>
    /// This overload returns the scope typed as IDisposable, so further Add calls can't be chained
    /// on its result.
    /// </summary>
    public static IDisposable Create(IDictionary<string, object?> nameValues) => Create(nameValues.Select(x => (x.Key, x.Value)));
}
