/*
 * Integer counter changed atomically; Increment and Decrement return the new value.
 */
namespace TelnoVik.Talk.Throttling;

public class Counter
{
    public int Count => _count;

    public int Increment()
    {
        return Interlocked.Increment(ref _count);
    }

    public int Decrement()
    {
        return Interlocked.Decrement(ref _count);
    }

    private int _count;
}
