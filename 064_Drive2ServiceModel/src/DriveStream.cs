/*
 * Declares an empty internal class with no members or behavior.
 */
namespace Drive2.ServiceModel
{
    internal class DriveStream
    {
    }
}
