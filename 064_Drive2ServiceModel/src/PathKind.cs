/*
 * Tells an arbitrary path apart from a user home path.
 */
namespace Drive2.ServiceModel
{
    public enum PathKind
    {
        Arbitrary,
        UserHome,
    }
}
