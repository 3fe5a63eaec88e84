/*
 * Describes a change to a document's expiry: either make it permanent, or set a new lifetime in
 * days, optionally with the maximum expiry time. The private constructor limits creation to the
 * two factories and validates the day count.
 */
using System;
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class ExpiryTimePatch
    {
        public static ExpiryTimePatch ChangeToPermanent()
        {
            return new ExpiryTimePatch(true, null, false);
        }

        public static ExpiryTimePatch ChangeDaysToLive(int newDaysToLive, bool useMaxExpiryTime = false)
        {
            return new ExpiryTimePatch(false, newDaysToLive, useMaxExpiryTime);
        }
        
        private ExpiryTimePatch(bool makePermanent, int? newDaysToLive, bool useMaxExpiryTime)
        {
            MakePermanent = makePermanent;
            // Only a supplied day count is checked; it must be between 1 and 750, so 0 or 751
            // throws, and a permanent patch passes null.
            if (newDaysToLive.HasValue && (newDaysToLive.Value <= 0 || newDaysToLive.Value > 750))
                throw new ArgumentOutOfRangeException(nameof(newDaysToLive),"Must be inclusively between 1 and 750");
            NewDaysToLive = newDaysToLive;
            UseMaxExpiryTime = useMaxExpiryTime;
        }

        public bool MakePermanent { get; }
        [CanBeNull]
        public int? NewDaysToLive { get; }
        public bool UseMaxExpiryTime { get; }
    }
}
