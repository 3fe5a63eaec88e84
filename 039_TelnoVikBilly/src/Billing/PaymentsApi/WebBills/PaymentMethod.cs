/*
 * Payment methods for a web bill. Unavailable is 0, the default of an unset field.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.WebBills
{
    public enum PaymentMethod
    {
        Unavailable = 0,
        Online = 1,
        BankTransfer = 2,
        BankIntegration = 3,
        TinkoffInvoice = 4,
        SberbankBusinessOnline = 5,
    }
}
