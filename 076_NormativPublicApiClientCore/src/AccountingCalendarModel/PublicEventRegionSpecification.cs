/*
 * Region of an event: two independent booleans for federal and regional scope, plus a region id
 * and title.
 */
namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicEventRegionSpecification
{
    public bool IsFederalEvent { get; set; }
    public bool IsRegionalEvent { get; set; }
    public int RegionId { get; set; }
    public string? RegionTitle { get; set; }
}
