/*
 * Holds kiosk check-in options as nullable values, so an unset option stays null rather than false
 * or zero. It also publishes the permitted offsets around an event's start as lists of
 * milliseconds.
 */
using TelnoVik.Talk.Common.Attributes;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskCheckInSettings
    {
        /// <summary>
        /// Fixed at 3. The constructor does not fall back to it, so omitting
        /// recurrenceEventsSkipLimit leaves the property null.
        /// </summary>
        public const int DefaultRecurrenceEventsSkipLimit = 3;

        /// <summary>
        /// Six choices from 5 to 30 minutes in 5-minute steps, stored as milliseconds: 5 minutes is
        /// 300000 and 30 minutes is 1800000.
        /// </summary>
        public static readonly double[] AllowedTimeAfterEventStartValues =
        {
            TimeSpan.FromMinutes(5).TotalMilliseconds,
            TimeSpan.FromMinutes(10).TotalMilliseconds,
            TimeSpan.FromMinutes(15).TotalMilliseconds,
            TimeSpan.FromMinutes(20).TotalMilliseconds,
            TimeSpan.FromMinutes(25).TotalMilliseconds,
            TimeSpan.FromMinutes(30).TotalMilliseconds,
        };

        /// <summary>
        /// Three choices of 0, 3 and 5 minutes in milliseconds, that is 0, 180000 and 300000.
        /// </summary>
        public static readonly double[] AllowedTimeBeforeEventStartValues =
        {
            TimeSpan.FromMinutes(0).TotalMilliseconds,
            TimeSpan.FromMinutes(3).TotalMilliseconds,
            TimeSpan.FromMinutes(5).TotalMilliseconds,
        };

        [UsedAsBsonConstructor]
        public KioskCheckInSettings()
        {
        }

        public KioskCheckInSettings(bool? isEnabled = null,
                                    bool? isSoundAlertEnabled = null,
                                    double? timeAfterEventStart = null,
                                    double? timeBeforeEventStart = null,
                                    bool? isRemoveRecurrenceEnabled = false,
                                    int? recurrenceEventsSkipLimit = null)
        {
            IsEnabled = isEnabled;
            IsSoundAlertEnabled = isSoundAlertEnabled;
            TimeAfterEventStart = timeAfterEventStart;
            TimeBeforeEventStart = timeBeforeEventStart;
            // isRemoveRecurrenceEnabled defaults to false rather than null, so leaving it out
            // records an explicit false, unlike the other options.
            IsRemoveRecurrenceEnabled = isRemoveRecurrenceEnabled;
            RecurrenceEventsSkipLimit = recurrenceEventsSkipLimit;
        }

        public bool? IsEnabled { get; private set; }

        public bool? IsSoundAlertEnabled { get; private set; }

        public double? TimeAfterEventStart { get; private set; }

        public double? TimeBeforeEventStart { get; private set; }

        public bool? IsRemoveRecurrenceEnabled { get; private set; }

        public int? RecurrenceEventsSkipLimit { get; private set; }
    }
}
