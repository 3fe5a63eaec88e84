/*
 * Products a tariff can belong to; Talk is the only one.
 */
namespace TelnoVik.Talk.Platform.Billing.Common.Domain;

public enum TalkProduct
{
    Talk,
}
