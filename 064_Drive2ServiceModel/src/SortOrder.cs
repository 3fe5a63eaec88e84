/*
 * Two sort directions; Ascending is zero and thus the default.
 */
namespace Drive2.ServiceModel
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
