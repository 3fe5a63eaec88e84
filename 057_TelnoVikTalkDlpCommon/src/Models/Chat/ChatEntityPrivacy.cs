/*
 * Chat entity privacy: Private is 1 and Public is 2, so zero names no member.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Chat;

public enum ChatEntityPrivacy
{
    Private = 1,
    Public = 2
}
