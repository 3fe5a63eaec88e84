/*
 * Three themes numbered 0 to 2, so Unknown, the zero default, comes before Dark and Light.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public enum Theme
    {
        Unknown,
        Dark,
        Light
    }
}
