/*
 * Maps kiosk device log file records to the "kioskDevicesLogFiles" MongoDB collection, with ids
 * from IdGenerators.StringGuidGenerator and no ObjectId serializer on the id. Domain, kiosk, log
 * date, path and upload date are all required.
 */
using Backyard.Data.MongoDb;

using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Configuration;

public class KioskDeviceLogFileMap : MongoClassMap<KioskDeviceLogFile>
{
    public KioskDeviceLogFileMap()
    {
        ToCollection("kioskDevicesLogFiles");
        MapIdMember(x => x.Id)
            .SetIdGenerator(IdGenerators.StringGuidGenerator.Instance);

        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.KioskId).SetIsRequired(true);
        MapProperty(x => x.LogDate).SetIsRequired(true);
        MapProperty(x => x.Path).SetIsRequired(true);
        MapProperty(x => x.UploadDate).SetIsRequired(true);
    }
}
