/*
 * Pairs a product with the tariff it has, identified by a named id.
 */
using TelnoVik.Talk.Platform.Billing.Common.Domain;

namespace TelnoVik.Talk.Platform.Billing.Tariffs.Domain;

public record Tariff(TalkProduct Product, string NamedId);
