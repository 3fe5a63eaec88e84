/*
 * Carries the editable kiosk fields that match KioskDaemon.Modify, trimming the text fields at
 * construction.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskDaemonUpdateParameters
    {
        public KioskDaemonUpdateParameters(string title, string description, string? calendarMailbox, KioskConfiguration configuration, bool? ignoreMassUpdate)
        {
            Title = title?.Trim();
            Description = description?.Trim();
            CalendarMailbox = calendarMailbox?.Trim();
            Configuration = configuration;
            IgnoreMassUpdate = ignoreMassUpdate;
        }

        public string Title { get; }
        public string Description { get; }
        public string? CalendarMailbox { get; }
        public KioskConfiguration Configuration { get; }
        /// <summary>
        /// Null means keep the kiosk's current flag, because Modify writes it only when a value is
        /// present.
        /// </summary>
        public bool? IgnoreMassUpdate { get; }
    }
}
