/*
 * Holds one address part as short name, full name and value strings.
 */
namespace TelnoVik.Talk.Focus.Models;

public record Toponym(
    string TopoShortName,
    string TopoFullName,
    string TopoValue
);
