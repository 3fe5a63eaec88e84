/*
 * Node kinds: Or and And nest children; the rest are leaf tests.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    public enum FilterType
    {
        Or = 0,
        And = 1,
        Value = 2,
        FieldPresent = 3,
        FieldAbsent = 4,
        Path = 5,
        ValueInList = 6
    }
}
