/*
 * Web bill states. Unknown is 0, so an unset value reads as Unknown.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.WebBills
{
    public enum BillState
    {
        Unknown = 0,
        InProcess = 1,
        Unpaid = 2,
        Paid = 3,
        ConditionallyPaid = 4,
    }
}
