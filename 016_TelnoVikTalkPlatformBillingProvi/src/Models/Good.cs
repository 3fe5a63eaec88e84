/*
 * Carries a good's Id and BillId, deserialized from the provisioning API's JSON.
 */
namespace TelnoVik.Talk.Platform.Billing.Provisioning.Models;

public record Good(Guid Id, Guid BillId);
