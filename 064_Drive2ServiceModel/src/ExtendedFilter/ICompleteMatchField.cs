/*
 * Builds a DriveFilterEx with no operator choice; occurrence defaults to Must.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    public interface ICompleteMatchField<T>
    {
        DriveFilterEx Is(T filterValue, FilterOccursCondition occursCondition = FilterOccursCondition.Must);
    }
}
