/*
 * Pairs a string comparison operator with the text it compares against.
 */
namespace TelnoVik.Talk.Kiosk.Api;

public record ComparisonStringValue(ComparisonStringOperator Operator, string Value);
