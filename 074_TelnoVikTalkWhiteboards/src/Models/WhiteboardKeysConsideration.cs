namespace TelnoVik.Talk.Whiteboards.Models;

/// <summary>
/// How a given set of board keys affects search results.
/// </summary>
public enum WhiteboardKeysConsideration
{
    /// <summary>
    /// Don't consider in search results
    /// </summary>
    Ignore = 0,
    /// <summary>
    /// Exclude from search results
    /// </summary>
    Exclude = 1,
    /// <summary>
    /// Include only search results
    /// </summary>
    Include = 2
}
