/*
 * Short and full forms of a name, both kept as plain strings.
 */
namespace TelnoVik.Talk.Focus.Models.Ul;

public record LegalName(
    string Short,
    string Full
);
