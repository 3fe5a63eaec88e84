/*
 * Lists online payment states numbered 1 to 4, each tagged with a lowercase response string and a
 * Russian display name; an unset field holds 0, which names no state.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments
{
    public enum PaymentState
    {
        [ResponseDescription("waiting-for-payments")]
        [System.ComponentModel.Description("Ожидает оплаты")]
        WaitingForPayments = 1,

        [ResponseDescription("unpaid")]
        [System.ComponentModel.Description("Не оплачен")]
        Unpaid = 2,

        [ResponseDescription("paid")]
        [System.ComponentModel.Description("Оплачен")]
        Paid = 3,

        [ResponseDescription("terminated")]
        [System.ComponentModel.Description("Ликвидирована")]
        Terminated = 4,
    }
}
