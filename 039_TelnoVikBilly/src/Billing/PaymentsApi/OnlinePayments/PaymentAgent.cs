/*
 * Lists the online payment agents, each tagged with a lowercase response string and a Russian
 * display name. Values start at 1, so an unset field holds 0, which matches no member.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments
{
    public enum PaymentAgent
    {
        [ResponseDescription("assist")]
        [System.ComponentModel.Description("Ассист")]
        Assist = 1,

        [ResponseDescription("robokassa")]
        [System.ComponentModel.Description("Робокасса")]
        RoboKassa = 2,

        [ResponseDescription("tinkoffoplata")]
        [System.ComponentModel.Description("Тинькофф Оплата")]
        TinkoffOplata = 3,

        [ResponseDescription("yookassa")]
        [System.ComponentModel.Description("ЮKassa")]
        YooKassa = 4,

        [ResponseDescription("sber")]
        [System.ComponentModel.Description("Сбер")]
        Sber = 5,
    }
}
