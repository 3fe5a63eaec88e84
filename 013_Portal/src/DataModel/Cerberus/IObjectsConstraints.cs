/*
 * Object constraint whose Type property tells which constraint kind it is.
 */
namespace Portal.DataModel.Cerberus
{
	public interface IObjectsConstraints
	{
		ConstraintType Type { get; }
	}
}
