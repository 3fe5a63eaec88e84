/*
 * Report model holding the rows of the whiteboard license report.
 */
namespace TelnoVik.Talk.Users.FeatureLimits.Reports;

public record WhiteboardLicenseReport(IReadOnlyCollection<WhiteboardLicenseReportItem> Licenses);
