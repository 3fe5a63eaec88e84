/*
 * Builds filters that test only whether a field exists or is absent.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    public interface IFieldPresenceFilterBuilder
    {
        DriveFilterEx Present();

        DriveFilterEx Absent();
    }
}
