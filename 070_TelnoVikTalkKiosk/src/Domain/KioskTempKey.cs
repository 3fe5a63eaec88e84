/*
 * Stores a kiosk temp key together with its domain, kiosk and creation time. Instances come from
 * Create, which only passes the values to the private constructor. Id is not set by Create.
 */
using Backyard.Data;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskTempKey : IHasPrimaryKey<string>
    {
        internal KioskTempKey()
        {
        }

        private KioskTempKey(string key, string domainId, DateTime createdAt, string kioskId)
        {
            Key = key;
            DomainId = domainId;
            CreatedAt = createdAt;
            KioskId = kioskId;
        }

        public string Id { get; private set; }
        public string Key { get; private set; }
        public string DomainId { get; private set; }
        public DateTime CreatedAt { get; private set; }
        public string KioskId { get; private set; }

        public static KioskTempKey Create(string key, string domainId, DateTime createdAt, string kioskId)
        {
            return new KioskTempKey(key, domainId, createdAt, kioskId);
        }
    }
}
