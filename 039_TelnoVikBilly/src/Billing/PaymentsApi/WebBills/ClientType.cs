/*
 * Client kinds, with Unknown at 0, the value of an unset field.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.WebBills
{
    public enum ClientType
    {
        Unknown = 0,
        LegalEntity = 1,
        IndividualBusinessman = 2,
        PhysicalPerson = 3,
    }
}
