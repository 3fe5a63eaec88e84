/*
 * Months numbered 1 to 12, matching the values of DateTime.Month.
 */
namespace Talk.Platform.Common.Date;

public enum Month
{
	January = 1,
	February,
	March,
	April,
	May,
	June,
	July,
	August,
	September,
	October,
	November,
	December,
}
