/*
 * Kinds of source a messenger link can belong to.
 */
namespace TelnoVik.Talk.ExternalMessengerLinks.Entities;

public enum ExternalMessengerSourceType
{
    Conference = 1,
    Meeting = 2,
    Whiteboard = 3
}
