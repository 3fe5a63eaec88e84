/*
 * How a search term is anchored when matched against a field.
 */
namespace TelnoVik.Talk.Search;

public enum CompareBehavior
{
    Equals,
    StartsWith,
    EndsWith,
    Contains,
}
