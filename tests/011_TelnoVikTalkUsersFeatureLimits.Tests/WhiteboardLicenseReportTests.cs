/*
 * Generates a whiteboard licence report from two items and reopens the bytes with ClosedXML to
 * check that the template's header stays in row 1 and the items fill rows 2 and 3 in order, with
 * the number 3 reading back as the string "3".
 */
using ClosedXML.Excel;
using TelnoVik.Talk.Users.FeatureLimits.Reports;

namespace TelnoVik.Talk.Users.FeatureLimits.Tests;

public class WhiteboardLicenseReportTests
{
    [Fact]
    public void Report_fills_the_template_below_its_header()
    {
        var bytes = new WhiteboardLicenseReportGenerator().Generate(new WhiteboardLicenseReport(
        [
            new WhiteboardLicenseReportItem("Иванов Иван", "Инженер", 3, "Да"),
            new WhiteboardLicenseReportItem("Петров Пётр", "Аналитик", 0, "Нет"),
        ]));

        using var workbook = new XLWorkbook(new MemoryStream(bytes));
        var sheet = workbook.Worksheet(1);
        Assert.Equal("Пользователь", sheet.Cell(1, 1).GetString());
        Assert.Equal(["Иванов Иван", "Инженер", "3", "Да"], sheet.Row(2).Cells(1, 4).Select(c => c.GetString()));
        Assert.Equal("Петров Пётр", sheet.Cell(3, 1).GetString());
    }
}
