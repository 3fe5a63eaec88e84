/*
 * CPU section of a host; Utilization stays null until a reading is set.
 */
namespace TelnoVik.Talk.Whiteboards.Common.Host.Entities;

public class WhiteboardHostCpuInfo
{
    public WhiteboardHostCpuUtilization? Utilization { get; set; }
}
