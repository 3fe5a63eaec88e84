/*
 * Holds the content permission names given to owners, which here is the single private
 * hidden-frame edit name, exposed through one public array.
 */
namespace TelnoVik.Talk.Whiteboards.Permissions;

public static class ContentPermission
{
    private const string CanEditHiddenFrame = "canEditHiddenFrame";

    public static readonly string[] OwnerPermissions =
    [
        CanEditHiddenFrame,
    ];
}
