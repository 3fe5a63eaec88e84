/*
 * Name kept as separate first, last and middle parts.
 */
namespace TelnoVik.Talk.Focus.Models.Ip;

public record StructuredFio(
    string FirstName,
    string LastName,
    string MiddleName);
