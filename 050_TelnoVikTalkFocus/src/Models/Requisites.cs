/*
 * Immutable record pairing the Inn and Ogrn identifiers with Ul and Ip requisite blocks.
 */
using TelnoVik.Talk.Focus.Models.Ip;
using TelnoVik.Talk.Focus.Models.Ul;

namespace TelnoVik.Talk.Focus.Models;

public record Requisites(
    string Inn,
    string Ogrn,
    UlRequisites Ul,
    IpRequisites Ip
);
