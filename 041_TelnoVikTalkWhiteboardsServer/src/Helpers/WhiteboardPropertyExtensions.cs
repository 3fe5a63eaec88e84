/*
 * Decides whether a property update is kept for persistence. Properties named lock or unlock are
 * excluded, and so are element types member and spotlight; both checks are exact, case-sensitive
 * string matches.
 */
using TelnoVik.Talk.Whiteboards.Properties;

namespace TelnoVik.Talk.Whiteboards.Server.Helpers;

public static class WhiteboardPropertyExtensions
{
    public static bool IsPersistent(this WhiteboardPropertyBase property)
        => !NonPersistentPropertyNames.Contains(property.Name) && !NonPersistentElementTypes.Contains(property.Type);

    private static readonly string[] NonPersistentPropertyNames = { "lock", "unlock" };
    private static readonly string[] NonPersistentElementTypes = { "member", "spotlight" };
}
