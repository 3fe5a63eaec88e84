/*
 * Optional IP, country, region and city strings, set only at initialisation.
 */
namespace TelnoVik.Talk.Common;

public class GeoLocation
{
    public string? Ip { get; init; }
    public string? Country { get; init; }
    public string? Region { get; init; }
    public string? City { get; init; }
}
