/*
 * Requisites record for the Ip case, holding only a structured name.
 */
namespace TelnoVik.Talk.Focus.Models.Ip;

public record IpRequisites(
    StructuredFio StructuredFio);
