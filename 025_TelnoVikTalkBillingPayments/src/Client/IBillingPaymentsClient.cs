using System;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Billing.Payments.Client;

/// <summary>
/// Клиент для системы "Платежи"
/// </summary>
public interface IBillingPaymentsClient
{
    /// <summary>
    /// Генерирует ссылку на страницу подтверждения оплаты по рекуррентному платежу
    /// </summary>
    /// <param name="abonentId">ID абонента</param>
    /// <returns>Ссылку на страницу подтверждения</returns>
    Task<string?> GetRecurrentPageLinkByAbonent(Guid abonentId);
}
