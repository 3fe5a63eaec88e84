/*
 * Permission target that names an object by its string name.
 */
namespace Portal.DataModel.CerberusV2
{
	public class ObjectByNameTarget : IPermissionTarget
	{
		public string ObjectName { get; set; }
	}
}
