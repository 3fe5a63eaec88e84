/*
 * Tariff kinds; TariffName.GetTariffType maps a tariff's named id onto them by name.
 */
namespace TelnoVik.Talk.Platform.Billing.Tariffs.Domain;

public enum BillingTariffType
{
    Free,
    Standard,
    Enterprise,
    PendingOverdue,
    Legacy,
}
