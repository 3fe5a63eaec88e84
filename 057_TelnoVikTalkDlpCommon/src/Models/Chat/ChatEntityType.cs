/*
 * Kinds of chat entity, numbered 1 to 3; the default zero matches none.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Chat;

public enum ChatEntityType
{
    Group = 1,
    Channel = 2,
    PersonalChat = 3
}
