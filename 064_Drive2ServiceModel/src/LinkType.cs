/*
 * Single link form, LowerCased; it is also the zero default.
 */
namespace Drive2.ServiceModel
{
    public enum LinkType
    {
        LowerCased,
    }
}
