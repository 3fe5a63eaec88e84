/*
 * Import source values start at 1, so the default value 0 matches neither member.
 */
namespace TelnoVik.Talk.Whiteboards.Entities;

public enum WhiteboardImportSource
{
    Miro = 1,
    Holst = 2
}
