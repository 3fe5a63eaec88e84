/*
 * Kinds of DLP user; only Anonymous makes IsAnonymous return true.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public enum DlpUserType
{
    TalkUser = 1,
    Anonymous = 2
}
