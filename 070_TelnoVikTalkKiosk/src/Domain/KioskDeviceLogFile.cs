/*
 * Describes one uploaded device log: the domain, kiosk and gadget that produced it, the day it
 * covers, where it is stored and when it was uploaded.
 */
using Backyard.Data;

using TelnoVik.Talk.Common.Attributes;
using TelnoVik.Talk.MongoDb.Extensions.Entities;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskDeviceLogFile : IHasPrimaryKey<string>, IDomainEntity
    {
        /// <summary>
        /// Marked for BSON use; it leaves every property at its default.
        /// </summary>
        [UsedAsBsonConstructor]
        public KioskDeviceLogFile()
        {
        }

        public KioskDeviceLogFile(string domainId,
                                  string kioskId,
                                  string gadgetId,
                                  DateOnly logDate,
                                  string path,
                                  DateTime uploadDate)
        {
            DomainId = domainId;
            KioskId = kioskId;
            GadgetId = gadgetId;
            LogDate = logDate;
            Path = path;
            UploadDate = uploadDate;
        }

        /// <summary>
        /// Neither constructor sets this; only code in this assembly can assign it.
        /// </summary>
        public string Id { get; internal set; }
        public string DomainId { get; private set; }
        public string KioskId { get; private set; }
        public string GadgetId { get; private set; }
        public DateOnly LogDate { get; private set; }
        /// <summary>
        /// Unlike the identifying fields, Path and UploadDate stay publicly settable after
        /// construction.
        /// </summary>
        public string Path { get; set; }
        public DateTime UploadDate { get; set; }
    }
}
