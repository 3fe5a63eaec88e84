/*
 * Optional occupancy features for a kiosk: fast reservation plus check-in and check-out settings,
 * all nullable.
 */
using TelnoVik.Talk.Common.Attributes;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public record KioskOccupancySettings
    {
        [UsedAsBsonConstructor]
        public KioskOccupancySettings()
        {
        }

        /// <summary>
        /// Omitted arguments stay null, giving the same state as the parameterless constructor.
        /// </summary>
        public KioskOccupancySettings(
            bool? isFastReservationEnabled = null,
            KioskCheckInSettings? checkIn = null,
            KioskCheckOutSettings? checkOut = null)
        {
            IsFastReservationEnabled = isFastReservationEnabled;
            CheckIn = checkIn;
            CheckOut = checkOut;
        }

        public bool? IsFastReservationEnabled { get; private set; }
        public KioskCheckInSettings? CheckIn { get; private set; }
        public KioskCheckOutSettings? CheckOut { get; private set; }
    }
}
