/*
 * Gadget activity states; NotActivated is zero, the state new gadgets start in.
 */
namespace TelnoVik.Talk.Kiosk.Gadget.Domain;

public enum KioskGadgetStatus
{
    NotActivated = 0,
    Unavailable,
    Active,
    Blocked,
}
