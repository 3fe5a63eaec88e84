/*
 * Kind of value change; numbering starts at 1, so the default 0 matches none.
 */
namespace Talk.Platform.Common.Compare.Model;

public enum ValueDiffType
{
	Added = 1,
	Deleted,
	Changed,
}
