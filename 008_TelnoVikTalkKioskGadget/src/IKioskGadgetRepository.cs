/*
 * Repository contract for KioskGadget that adds no members to IExtendedRepository.
 */
using TelnoVik.Talk.Kiosk.Gadget.Domain;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Gadget;

public interface IKioskGadgetRepository : IExtendedRepository<KioskGadget>
{
}
