/*
 * Credit application stages numbered from 1, so an unset value of 0 matches none of them.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.WebBills
{
    public enum CreditApplicationStatus
    {
        NotAvailable = 1,
        NotApplied = 2,
        InProgress = 3,
        Approved = 4,
        Signed = 5,
        Canceled = 6,
    }
}
