/*
 * Holds the billing API address, bound from the "Billing" configuration section.
 */
namespace TelnoVik.Talk.Platform.Billing.Common.Configuration;

public class BillingConfiguration
{
    public const string SectionName = "Billing";

    public string ApiUrl { get; init; }
}
