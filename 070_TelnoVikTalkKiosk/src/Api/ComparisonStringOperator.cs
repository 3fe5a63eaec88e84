/*
 * Enum of two string comparison modes, Equal and Contains, in the Api namespace.
 */
namespace TelnoVik.Talk.Kiosk.Api
{
    public enum ComparisonStringOperator
    {
        Equal,
        Contains,
    }
}
