/*
 * Disposable result holding this library's ThrottlingStatus, an optional reason and an optional
 * cleanup action. Dispose runs the action when it is set, and Create is a plain factory over the
 * constructor.
 */
namespace TelnoVik.Talk.Throttling;

public class ThrottlingResult : IDisposable
{
    public ThrottlingStatus Status { get; private set; }
    public string? RejectionReason { get; private set; }
    public Action? CleanRequest { get; private set; }

    public ThrottlingResult(ThrottlingStatus status, string? rejectionReason, Action? cleanRequest)
    {
        Status = status;
        RejectionReason = rejectionReason;
        CleanRequest = cleanRequest;
    }

    public void Dispose()
    {
        CleanRequest?.Invoke();
    }

    public static ThrottlingResult Create(ThrottlingStatus status, string? rejectionReason, Action? cleanRequest)
    {
        return new ThrottlingResult(status, rejectionReason, cleanRequest);
    }
}
