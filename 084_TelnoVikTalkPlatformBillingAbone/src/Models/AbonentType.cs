/*
 * Unknown, the default value, covers unrecognised billing type strings.
 */
namespace TelnoVik.Talk.Platform.Billing.Abonents.Models;

public enum AbonentType
{
    Unknown,
    Person,
    Legal,
    Individual,
}
