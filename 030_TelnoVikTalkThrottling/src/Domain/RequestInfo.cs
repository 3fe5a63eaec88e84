/*
 * Records a start time and an atomic amount that starts at zero; Increment returns the new amount.
 */
namespace TelnoVik.Talk.Throttling.Domain;

public class RequestInfo
{
    public DateTime StartDate { get; private set; }

    public int Increment()
    {
        return Interlocked.Increment(ref _amount);
    }

    public static RequestInfo Create(DateTime startDate)
    {
        return new RequestInfo
        {
            _amount = 0,
            StartDate = startDate,
        };
    }
    private int _amount;
}
