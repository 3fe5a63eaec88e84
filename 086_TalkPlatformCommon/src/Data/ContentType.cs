// ReSharper disable StringLiteralTypo

namespace Talk.Platform.Common.Data;

/// <summary>
/// MIME type strings. Xlsx is the Office Open XML spreadsheet type and Calendar is the iCalendar
/// type.
/// </summary>
public static class ContentType
{
	// ReSharper disable once InconsistentNaming
	public const string Xml = "application/xml";
	public const string Calendar = "text/calendar";
	public const string Csv = "text/csv";
	public const string Xlsx = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
}
