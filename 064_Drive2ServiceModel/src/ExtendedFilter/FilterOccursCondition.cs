/*
 * Three occurrence rules for a leaf; Must is zero, the serialized default.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    public enum FilterOccursCondition
    {
        Must = 0,
        MustIfExists = 1,
        MustNot = 2
    }
}
