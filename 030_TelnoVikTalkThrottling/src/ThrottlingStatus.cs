/*
 * Names the possible outcomes of a throttling check: one passing value and three reasons for
 * rejection.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Configuration;

namespace TelnoVik.Talk.Throttling;

public enum ThrottlingStatus
{
    Passed,
    RejectedDueToDeadline,
    RejectedDueToFullQueue,
    RejectedDueToQuota
}
