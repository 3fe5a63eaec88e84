/*
 * Builds a string-field DriveFilterEx with a chosen operator. By default the leaf must match and
 * the comparison is case-sensitive.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    public interface IStringFieldFilterBuilder
    {
        DriveFilterEx Is(string filterValue,
                         FilterStringComparisonOperator comparisonOperator,
                         FilterOccursCondition occursCondition = FilterOccursCondition.Must,
                         bool caseSensitive = true);
    }
}
