/*
 * One report row; HasLicense is text, not a boolean.
 */
namespace TelnoVik.Talk.Users.FeatureLimits.Reports;

public record WhiteboardLicenseReportItem(string UserName, string Post, int WhiteboardsCount, string HasLicense);
