/*
 * Carries the values needed to create a kiosk daemon, trimming the free-text fields once at
 * construction.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskDaemonCreateParameters
    {
        public string Title { get; }
        public string Description { get; }
        public string? CalendarMailbox { get; }
        public string? TempKey { get; }
        /// <summary>
        /// The only property with a public setter, so the status can be changed after construction.
        /// </summary>
        public KioskDaemonStatus? Status { get; set; }
        public KioskConfiguration Configuration { get; }
        public string? GroupKey { get; }
        public bool IgnoreMassUpdate { get; }

        public KioskDaemonCreateParameters(string title,
                                           string description,
                                           string? calendarMailbox,
                                           KioskDaemonStatus? status,
                                           KioskConfiguration configuration,
                                           string? tempKey = null,
                                           string? groupKey = null,
                                           bool ignoreMassUpdate = false)
        {
            // The null-conditional trim keeps null as null and turns "  Lobby " into "Lobby".
            // TempKey and GroupKey are stored untrimmed.
            Title = title?.Trim();
            Description = description?.Trim();
            CalendarMailbox = calendarMailbox?.Trim();
            Configuration = configuration;
            TempKey = tempKey;
            Status = status;
            GroupKey = groupKey;
            IgnoreMassUpdate = ignoreMassUpdate;
        }
    }
}
