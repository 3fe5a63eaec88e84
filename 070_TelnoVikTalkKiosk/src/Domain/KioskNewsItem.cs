/*
 * An immutable event entry about one kiosk, with a KioskNewsType and an optional comment, stamped
 * with the UTC time it was created.
 */
using Backyard.Data;

using TelnoVik.Talk.Common.Attributes;
using TelnoVik.Talk.MongoDb.Extensions.Entities;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskNewsItem : IHasPrimaryKey<string>
    {
        /// <summary>
        /// Private and marked for BSON use, so other code builds items through the public
        /// constructor.
        /// </summary>
        [UsedAsBsonConstructor]
        private KioskNewsItem()
        {
        }

        public KioskNewsItem(string domainId,
                             string kioskId,
                             KioskNewsType type,
                             string? comment = null)
        {
            DomainId = domainId;
            KioskId = kioskId;
            Type = type;
            CreateDate = DateTime.UtcNow;
            // Ticks of the same UTC instant as CreateDate, in 100-nanosecond units, giving a
            // sortable number. Two items created within one tick share a value.
            Timestamp = CreateDate.Ticks;
            Comment = comment;
        }

        public string Id { get; init; }
        public string DomainId { get; init; }
        public string KioskId { get; init; }
        public KioskNewsType Type { get; init; }
        public DateTime CreateDate { get; init; }
        public long Timestamp { get; init; }
        public string? Comment { get; init; }
    }
}
