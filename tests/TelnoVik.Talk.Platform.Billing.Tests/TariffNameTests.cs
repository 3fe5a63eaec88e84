/*
 * Checks that GetTariffType maps a tariff name to its type regardless of letter case. Null, an
 * unknown name or a numeric string gives Free, rather than the number being read as an enum value.
 */
using TelnoVik.Talk.Platform.Billing.Tariffs.Domain;

namespace TelnoVik.Talk.Platform.Billing.Tests;

public class TariffNameTests
{
    [Theory]
    [InlineData("standard", BillingTariffType.Standard)]
    [InlineData("Legacy", BillingTariffType.Legacy)]
    [InlineData(null, BillingTariffType.Free)]
    [InlineData("unknown-tariff", BillingTariffType.Free)]
    [InlineData("42", BillingTariffType.Free)]
    public void Tariff_type_is_read_from_its_name_and_anything_else_counts_as_unpaid(string? namedId, BillingTariffType expected)
    {
        Assert.Equal(expected, TariffName.GetTariffType(namedId));
    }
}
