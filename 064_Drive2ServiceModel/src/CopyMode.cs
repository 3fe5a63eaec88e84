/*
 * Names the two copy scopes, Single and Recursive, as enum values.
 */
namespace Drive2.ServiceModel
{
    public enum CopyMode
    {
        Single,
        Recursive,
    }
}
