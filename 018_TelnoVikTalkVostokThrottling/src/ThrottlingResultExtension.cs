/*
 * Converts a Vostok throttling result into the application's own ThrottlingResult by mapping each
 * of the four Vostok statuses to the same-named status. The rejection reason is carried over, and
 * the Vostok result's Dispose is passed along.
 */
using System;
using TelnoVik.Talk.Throttling;

namespace TelnoVik.Talk.VostokThrottling
{
    internal static class ThrottlingResultExtension
    {
        /// <summary>
        /// result.Dispose is handed to the new result as a callback so the Vostok result can be
        /// released through it; any other status value throws ArgumentOutOfRangeException.
        /// </summary>
        public static ThrottlingResult ToThrottlingResult(this Vostok.Throttling.IThrottlingResult result) =>
            result.Status switch
            {
                Vostok.Throttling.ThrottlingStatus.Passed => ThrottlingResult.Create(TelnoVik.Talk.Throttling.ThrottlingStatus.Passed, result.RejectionReason, result.Dispose),
                Vostok.Throttling.ThrottlingStatus.RejectedDueToFullQueue => ThrottlingResult.Create(TelnoVik.Talk.Throttling.ThrottlingStatus.RejectedDueToFullQueue, result.RejectionReason, result.Dispose),
                Vostok.Throttling.ThrottlingStatus.RejectedDueToDeadline => ThrottlingResult.Create(TelnoVik.Talk.Throttling.ThrottlingStatus.RejectedDueToDeadline, result.RejectionReason, result.Dispose),
                Vostok.Throttling.ThrottlingStatus.RejectedDueToQuota => ThrottlingResult.Create(TelnoVik.Talk.Throttling.ThrottlingStatus.RejectedDueToQuota, result.RejectionReason, result.Dispose),
                _ => throw new ArgumentOutOfRangeException(),
            };
    }
}
