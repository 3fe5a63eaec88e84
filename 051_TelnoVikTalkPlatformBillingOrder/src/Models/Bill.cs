/*
 * Immutable record pairing a bill's identifier with its payer's identifier.
 */
using System;

namespace TelnoVik.Talk.Platform.Billing.Orders.Models;

public record Bill(Guid Id, Guid PayerId);
