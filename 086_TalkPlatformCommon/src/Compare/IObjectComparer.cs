/*
 * Compares two objects and returns their Diff; the options argument defaults to null.
 */
using Talk.Platform.Common.Compare.Model;

namespace Talk.Platform.Common.Compare;

public interface IObjectComparer
{
	Diff Compare(object before, object after, CompareOptions compareOptions = null);
}
