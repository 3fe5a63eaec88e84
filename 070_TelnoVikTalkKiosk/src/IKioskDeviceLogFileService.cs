/*
 * Keeps one log file record per kiosk device (gadgetId) and per DateOnly day within a domain.
 * UpsertLogFile binds a path to that day, while Get and Find read by date range or by single day.
 * GetOlderThan selects records by a DateTime upload date with a batch size, and Delete can then
 * remove them by id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk
{
    public interface IKioskDeviceLogFileService
    {
        Task<IReadOnlyCollection<KioskDeviceLogFile>> Get(string domainId, string kioskId, string gadgetId, DateOnly start, DateOnly end);
        Task<KioskDeviceLogFile?> Find(string domainId, string kioskId, string gadgetId, DateOnly logDate);
        Task<KioskDeviceLogFile> UpsertLogFile(string domainId, string kioskId, string gadgetId, DateOnly logDate, string path);
        Task<IReadOnlyCollection<KioskDeviceLogFile>> GetOlderThan(DateTime uploadDate, int batchSize);
        Task Delete(string domainId, string id);
        Task<KioskDeviceLogFile?> GetById(string domainId, string id);
    }
}
