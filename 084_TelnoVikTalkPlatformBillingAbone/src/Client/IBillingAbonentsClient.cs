using TelnoVik.Talk.Platform.Billing.Abonents.Models;

namespace TelnoVik.Talk.Platform.Billing.Abonents.Client;

public interface IBillingAbonentsClient
{
    /// <summary>
    /// Определяет, является ли абонент корпоративным.
    /// </summary>
    /// <returns>Либо true, либо false, либо null. null – если абонент для аккаунта не найден.</returns>
    public Task<bool?> IsCorp(Guid billingAccountId);

    /// <summary>
    /// Находит идентификатор абонента по идентификатору аккаунта. Возвращает первого найденного абонента либо null, если абонент не найден.
    /// </summary>
    public Task<Guid?> GetAbonentId(Guid billingAccountId);

    /// <summary>
    /// Throws if the billing service call fails; InnKpp in the result may be null.
    /// </summary>
    public Task<Abonent> GetAbonentById(Guid abonentId);
}
