/*
 * Device details that a gadget reports when it syncs: machine name and versions.
 */
namespace TelnoVik.Talk.Kiosk.Gadget.Domain;

public record KioskGadgetSyncParameters(string MachineName, string Version, string FrontVersion);
