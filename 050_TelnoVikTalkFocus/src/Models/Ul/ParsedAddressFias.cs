/*
 * Parsed address with a one-line form, zip and region codes, toponyms from region down to room, a
 * Buildings array and an IsConverted flag.
 */
namespace TelnoVik.Talk.Focus.Models.Ul;

public record ParsedAddressFias(
    string OneLineFormatOfAddressFias, string ZipCode, string RegionCode,
    Toponym Region, Toponym MunicipalDistrict, Toponym UrbanSettlement, Toponym City,
    Toponym Settlement, Toponym PlanningStructure, Toponym Street, Toponym[] Buildings,
    Toponym Flat, Toponym Room, bool IsConverted);
