namespace TelnoVik.Talk.AuditLog.Context;

/// <summary>
/// Makes AuditData current for the code running inside the scope, async continuations included;
/// disposing restores the data of the enclosing scope.
/// </summary>
public sealed class AuditContextScope : IDisposable
{
    private AuditContextScope(AuditData? previous)
    {
        _previous = previous;
    }

    public static AuditData? Current => CurrentData.Value;

    public static AuditContextScope Create(AuditData auditData)
    {
        var scope = new AuditContextScope(CurrentData.Value);
        CurrentData.Value = auditData;
        return scope;
    }

    public void Dispose() => CurrentData.Value = _previous;

    private static readonly AsyncLocal<AuditData?> CurrentData = new();
    private readonly AuditData? _previous;
}
