/*
 * True only when the user's type is Anonymous; TalkUser and any other value give false.
 */
using TelnoVik.Talk.Dlp.Common.Models.Vcs;

namespace TelnoVik.Talk.Dlp.Common.Extensions;

public static class DlpUserExtensions
{
    public static bool IsAnonymous(this DlpUser user) => user.UserType == DlpUserType.Anonymous;
}
