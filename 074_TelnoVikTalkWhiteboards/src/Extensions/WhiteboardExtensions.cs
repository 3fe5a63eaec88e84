/*
 * Treats a board as active when less time than the configured inactivity threshold has passed
 * since its last activity, measured against UTC now.
 */
using TelnoVik.Talk.Whiteboards.Common.Configuration;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Extensions;

public static class WhiteboardExtensions
{
    public static bool IsActive(this Whiteboard whiteboard)
    {
        var timeSinceLastActivity = DateTime.UtcNow - whiteboard.LastActivityDate;
        var activityWindow = WhiteboardConfiguration.BoardInactivityThreshold;
        return timeSinceLastActivity < activityWindow;
    }
}
