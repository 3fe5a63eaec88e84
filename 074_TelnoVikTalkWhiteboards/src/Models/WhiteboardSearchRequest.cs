/*
 * Carries whiteboard-specific search filters on top of the shared resource search request, and
 * adds one cross-field rule through the data annotations validation interface.
 */
using System.ComponentModel.DataAnnotations;

using TelnoVik.Talk.Platform.Users.Enums;
using TelnoVik.Talk.Resources;

namespace TelnoVik.Talk.Whiteboards.Models;

public record WhiteboardSearchRequest : ResourceSearchRequest, IValidatableObject
{
    public UserState CreatedByUserState { get; init; }
    /// <summary>
    /// Defaults to an empty array, so Validate can call Any() on a request that never set keys.
    /// </summary>
    public string[] Keys { get; init; } = [];
    public WhiteboardKeysConsideration KeysConsideration { get; init; }
    public WhiteboardMembership Membership { get; init; }
    public string? ExcludeTopic { get; init; }
    /// <summary>
    /// Nullable, unlike Keys, so absence and an empty list stay distinguishable.
    /// </summary>
    public string[]? ExcludeKeys { get; init; }
    public WhiteboardBlockState BlockState { get; init; }
    public bool CountOnly { get; init; }
    public bool UseTermSearch { get; init; }

    /// <summary>
    /// Yields nothing for any membership other than Recent, so those searches always pass this
    /// check.
    /// </summary>
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // Recent boards cannot be filtered by keys. Any key, or any consideration other than
        // Ignore, yields one error naming both members.
        if (Membership == WhiteboardMembership.Recent)
        {
            if (Keys.Any() || KeysConsideration != WhiteboardKeysConsideration.Ignore)
                yield return new ValidationResult("Нельзя использовать фильтрацию по ключам при запросе недавних досок", [nameof(Keys), nameof(KeysConsideration)]);
        }
    }
}
