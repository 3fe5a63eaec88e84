/*
 * Recurrent bill kinds: a paid parent, or a child that is waiting or paid.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.PaymentBills
{
    public enum RecurrentType
    {
        ParentPaid = 1,
        ChildWaitingForPayment = 2,
        ChildPaid = 3,
    }
}
