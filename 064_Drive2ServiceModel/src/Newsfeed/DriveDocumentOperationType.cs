/*
 * Newsfeed operation kinds: writes, changes, and single, prefix or range deletes.
 */
namespace Drive2.ServiceModel.Newsfeed
{
    public enum DriveDocumentOperationType
    {
        Write,
        Change,
        Delete,
        PrefixDelete,
        RangeDelete,
    }
}
