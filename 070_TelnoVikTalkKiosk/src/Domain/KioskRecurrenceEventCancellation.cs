/*
 * Counts how many occurrences of one recurring event a kiosk has skipped. It also remembers the
 * last skipped occurrence and when the count last changed.
 */
using Backyard.Data;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskRecurrenceEventCancellation : IHasPrimaryKey<string>
    {
        internal KioskRecurrenceEventCancellation()
        {
        }

        /// <summary>
        /// The createdAt argument is stored as UpdatedAt; there is no separate creation date field.
        /// </summary>
        public KioskRecurrenceEventCancellation(string domainId,
                                                string kioskId,
                                                string lastSkippedEventId,
                                                string recurrenceEventId,
                                                int skipCount,
                                                DateTime createdAt)
        {
            DomainId = domainId;
            KioskId = kioskId;
            LastSkippedEventId = lastSkippedEventId;
            RecurrenceEventId = recurrenceEventId;
            SkipCount = skipCount;
            UpdatedAt = createdAt;
        }

        public string Id { get; private set; }
        public string DomainId { get; private set; }
        public string KioskId { get; private set; }
        public string LastSkippedEventId { get; private set; }
        public string RecurrenceEventId { get; private set; }
        public int SkipCount { get; private set; }
        public DateTime UpdatedAt { get; private set; }

        /// <summary>
        /// Adds one to SkipCount, records the newly skipped occurrence and stamps UpdatedAt with
        /// UtcNow. A record created with skipCount 1 is at 3 after two calls.
        /// </summary>
        public void AddSkip(string lastSkippedEventId)
        {
            SkipCount += 1;
            LastSkippedEventId = lastSkippedEventId;
            UpdatedAt = DateTime.UtcNow;
        }
    }
}
