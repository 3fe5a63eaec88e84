namespace TelnoVik.Talk.Platform.Billing.Tariffs.Domain;

public static class TariffName
{
    /// <summary>
    /// The tariff's named id is the type's name (any case); no tariff, or one not known here, counts
    /// as unpaid, i.e. Free.
    /// </summary>
    public static BillingTariffType GetTariffType(string? namedId) =>
        Enum.TryParse<BillingTariffType>(namedId, true, out var type) && Enum.IsDefined(type)
            ? type
            : BillingTariffType.Free;
}
