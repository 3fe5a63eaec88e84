/*
 * Requisites for the Ul case: Kpp, legal name and legal address.
 */
namespace TelnoVik.Talk.Focus.Models.Ul;

public record UlRequisites(string Kpp, LegalName LegalName, LegalAddress LegalAddress);
