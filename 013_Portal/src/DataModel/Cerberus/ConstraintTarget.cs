/*
 * Base for constraint targets; Service() returns a new ServiceTarget on each call.
 */
namespace Portal.DataModel.Cerberus
{
	public abstract class ConstraintTarget
	{
		internal abstract ConstraintTargetType Type { get; }

		public static ServiceTarget Service() => new ServiceTarget();
	}
}
