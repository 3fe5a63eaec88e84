/*
 * Excel generator whose template name is this class's namespace plus a fixed
 * ".Templates.WhiteboardLicensesReportTemplate" suffix.
 */
using TelnoVik.Talk.Reports;

namespace TelnoVik.Talk.Users.FeatureLimits.Reports;

public class WhiteboardLicenseReportGenerator : ExcelReportGenerator<WhiteboardLicenseReport>
{
    protected override string TemplateName => $"{typeof(WhiteboardLicenseReportGenerator).Namespace}.Templates.WhiteboardLicensesReportTemplate";
}
