using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Domain;

/// <summary>
/// Adds no members; gives event cancellation storage its own injectable type.
/// </summary>
public interface IKioskRecurrenceEventCancellationRepository : IExtendedRepository<KioskRecurrenceEventCancellation>
{
}
