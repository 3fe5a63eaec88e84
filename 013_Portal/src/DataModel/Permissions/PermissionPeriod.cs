/*
 * Holds an access period as a pair of dates, Since and UpTo, with two shared instances: Opened
 * spans every representable date and Closed starts after it ends. The tick-based constructor cuts
 * both ends to midnight, while CreateExact keeps the given times unchanged.
 */
using System;

namespace Portal.DataModel.Permissions
{
    public class PermissionPeriod
    {
        static PermissionPeriod()
        {
            Opened = new PermissionPeriod(DateTime.MinValue, DateTime.MaxValue);
            Closed = new PermissionPeriod(DateTime.MaxValue, DateTime.MinValue);
        }
        
        public PermissionPeriod(long left, long right)
        {
            // A tick count for 10:30 on some day becomes 00:00 of that day. A count outside
            // DateTime's range makes the DateTime constructor throw.
            Since = new DateTime(left).Date;
            UpTo = new DateTime(right).Date;
        }

        private PermissionPeriod(DateTime left, DateTime right)
        {
            Since = left;
            UpTo = right;
        }
        public static PermissionPeriod Opened { get; }
        public static PermissionPeriod Closed { get; }

        public static PermissionPeriod CreateExact(DateTime left, DateTime right)
        {
            return new PermissionPeriod(left, right);
        }

        public DateTime UpTo { get; }
        public DateTime Since { get; }

        public bool Equals(PermissionPeriod other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return other.UpTo.Equals(UpTo) && other.Since.Equals(Since);
        }
    }
}
