/*
 * A parsed filter node that names its kind and writes itself back to text in a given field-name
 * format.
 */
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public interface IFilter
    {
        FilterType Type { get; }
        string SerializeToString(FilterFieldFormatMode formatMode);
    }
}
