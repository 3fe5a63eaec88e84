/*
 * Paid states of a payment bill, numbered the same as the first three PaymentState members.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.PaymentBills
{
    public enum BillPaidState
    {
        WaitingForPayments = 1,
        Unpaid = 2,
        Paid = 3,
    }
}
