/*
 * Builds a DriveFilterEx matching a string within a list-valued field. By default the leaf must
 * match and the comparison is case-sensitive.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    public interface IListFieldFilterBuilder
    {
        DriveFilterEx IsInList(string value,
                               FilterStringComparisonOperator comparisonOperator,
                               FilterOccursCondition occursCondition = FilterOccursCondition.Must,
                               bool caseSensitivity = true);
    }
}
