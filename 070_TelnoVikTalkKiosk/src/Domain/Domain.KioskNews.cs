/*
 * News item types with explicit values starting at 1, so a default KioskNewsType of 0 matches no
 * member.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public enum KioskNewsType
    {
        SupportRequest = 1,
        DrinksOrder = 2,
    }
}
