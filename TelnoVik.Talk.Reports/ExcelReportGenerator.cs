using System.Collections;

using ClosedXML.Excel;

namespace TelnoVik.Talk.Reports;

/// <summary>
/// Fills the .xlsx template embedded in the subclass's assembly under TemplateName: the items of the
/// model's collection properties go one a row, their properties one a column, below the header row.
/// </summary>
public abstract class ExcelReportGenerator<T> where T : class
{
    protected abstract string TemplateName { get; }

    public byte[] Generate(T report)
    {
        using var template = GetType().Assembly.GetManifestResourceStream(TemplateName)
                             ?? throw new InvalidOperationException($"Не найден шаблон отчёта {TemplateName}");
        using var workbook = new XLWorkbook(template);
        var sheet = workbook.Worksheet(1);
        var row = sheet.LastRowUsed()?.RowNumber() ?? 0;
        foreach (var item in typeof(T).GetProperties().Select(p => p.GetValue(report)).OfType<IEnumerable>().SelectMany(x => x.Cast<object>()))
        {
            row++;
            var column = 0;
            foreach (var property in item.GetType().GetProperties())
                sheet.Cell(row, ++column).Value = XLCellValue.FromObject(property.GetValue(item));
        }

        using var output = new MemoryStream();
        workbook.SaveAs(output);
        return output.ToArray();
    }
}
