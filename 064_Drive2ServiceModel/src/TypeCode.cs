/*
 * Value type tags numbered from 1, so zero matches no tag.
 */
namespace Drive2.ServiceModel
{
    public enum TypeCode
    {
        String = 1,
        Guid = 2,
        Datetime = 3,
        Int = 4,
        Long = 5,
        Bool = 6,
        List = 7
    }
}
