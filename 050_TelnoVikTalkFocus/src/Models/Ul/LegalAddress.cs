/*
 * A legal address held in two parsed forms, ParsedAddress and ParsedAddressFias.
 */
namespace TelnoVik.Talk.Focus.Models.Ul;

public record LegalAddress(
    ParsedAddress ParsedAddressRF,
    ParsedAddressFias ParsedAddressRFFias
);
