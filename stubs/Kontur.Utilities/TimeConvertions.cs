// Stand-in for Kontur.Utilities.Convertions.Time: number-to-TimeSpan helpers.
namespace Kontur.Utilities.Convertions.Time;

public static class TimeSpanConvertions
{
    public static TimeSpan Minutes(this int value) => TimeSpan.FromMinutes(value);
}
