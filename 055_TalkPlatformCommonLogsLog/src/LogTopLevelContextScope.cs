using Serilog.Context;

namespace Talk.Platform.Common.Logs.Log;

/// <summary>
///    ログスコープを表し、ログスコープが有効な場合にネストされたログメッセージに<br/>
///    指定したプロパティをトップレベルとして設定するクラスです。<br/>
///    トップレベルプロパティは、指定したコンテキスト内の全てのログメッセージに付加されます。<br/>
///    すでに設定されているトップレベルプロパティを上書きすることは出来ますが、<br/>
///    トップレベルプロパティでは、指定した名前のプロパティが既にログイベントに存在する場合は上書きしません。<br/>
/// </summary>
public class LogTopLevelContextScope : IDisposable
{
    /// <summary>
    /// The AsyncLocal value flows into awaited calls; a change made inside a child async call does
    /// not flow back to the caller.
    /// </summary>
    private static readonly AsyncLocal<LogTopLevelContext?> _context = new();
    /// <summary>
    /// Outside a scope, Set and Remove go to the shared dummy and have no effect.
    /// </summary>
    public static LogTopLevelContext Context => _context.Value ?? LogTopLevelContext.Dummy;

    public static IDisposable Create(IEnumerable<(string name, object? value)> nameValues)
    {
        var context = new LogTopLevelContext(nameValues);
        var previousContext = _context.Value;
        // A new scope replaces any outer context for this flow, and restores it when disposed.
        _context.Value = context;
        return new LogTopLevelContextScope(LogContext.Push(context)) { _previousContext = previousContext };
    }
    public static IDisposable Create(params (string name, object? value)[] nameValues) => Create((IEnumerable<(string name, object? value)>)nameValues);

    private readonly IDisposable _topLevelContextDisposable;
    private LogTopLevelContext? _previousContext;

    public LogTopLevelContextScope(IDisposable topLevelContextDisposable) => _topLevelContextDisposable = topLevelContextDisposable;

    public void Dispose()
    {
        _topLevelContextDisposable.Dispose();
        // Restores the outer context, so an enclosing scope's Context stays available after this.
        _context.Value = _previousContext;
    }
}
