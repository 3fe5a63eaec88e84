/*
 * Builds a DriveFilterEx comparing an ordered field value; occurrence defaults to Must.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    public interface IComparableFieldFilterBuilder<T>
    {
        DriveFilterEx Is(T filterValue, FilterComparableComparisonOperator comparisonOperator,
                         FilterOccursCondition occursCondition = FilterOccursCondition.Must);
    }
}
