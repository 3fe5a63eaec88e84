/*
 * Turns filter text into an IFilter, either by returning it or through TryParse, which returns a
 * bool and puts the filter in an out argument.
 */
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI] 
    public interface IFilterParser
    {
        IFilter Parse(string input);

        bool TryParse(string input, out IFilter filter);
    }
}
