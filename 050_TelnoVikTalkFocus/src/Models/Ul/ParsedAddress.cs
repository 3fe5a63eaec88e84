/*
 * An address split into zip, region code and Toponym parts, with a one-line form and an
 * IsConverted flag.
 */
namespace TelnoVik.Talk.Focus.Models.Ul;

public record ParsedAddress(
    string OneLineFormatOfAddress,
    string ZipCode,
    string RegionCode,
    Toponym RegionName,
    Toponym District,
    Toponym City,
    Toponym Settlement,
    Toponym Street,
    Toponym House,
    Toponym Bulk,
    Toponym Flat,
    bool IsConverted
);
