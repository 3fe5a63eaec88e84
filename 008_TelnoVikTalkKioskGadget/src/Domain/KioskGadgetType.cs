/*
 * Gadget kinds; Unknown is zero and is the internal factory's fallback.
 */
namespace TelnoVik.Talk.Kiosk.Gadget.Domain;

public enum KioskGadgetType
{
    Unknown = 0,
    Controller,
    Panel,
    AdminController,
}
