/*
 * Constraint kinds, implicitly numbered AuthMode = 0 and IpAddress = 1.
 */
namespace Portal.DataModel.Cerberus
{
	public enum ConstraintType
	{
		AuthMode,
		IpAddress			
	}
}
