/*
 * Constraint target whose internal Type always reports ConstraintTargetType.Service.
 */
namespace Portal.DataModel.Cerberus
{

	public class ServiceTarget : ConstraintTarget
	{
		internal override ConstraintTargetType Type => ConstraintTargetType.Service;
	}
}
