/*
 * Names a property and holds the Diff found for its values.
 */
namespace Talk.Platform.Common.Compare.Model;

public class PropertyDiff
{
	public PropertyDiff(string name, Diff diff)
	{
		Name = name;
		Diff = diff;
	}

	public string Name { get; }

	public Diff Diff { get; }
}
