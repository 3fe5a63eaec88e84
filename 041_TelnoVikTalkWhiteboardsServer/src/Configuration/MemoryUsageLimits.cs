/*
 * Holds two optional percentage thresholds, each null when not configured.
 */
namespace TelnoVik.Talk.Whiteboards.Server.Configuration
{
    public class MemoryUsageLimits
    {
        public double? RejectOpenNewBoardLimitInPercentage { get; set; }
        public double? RejectReceiveUpdateMessageLimitInPercentage { get; set; }
    }
}
