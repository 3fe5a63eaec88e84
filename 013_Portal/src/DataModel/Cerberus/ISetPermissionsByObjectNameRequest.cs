/*
 * Internal permission update request that also names its target object.
 */
namespace Portal.DataModel.Cerberus
{
	internal interface ISetPermissionsByObjectNameRequest: ISetPermissionsRequest
	{
		string ObjectName { get; set; }
	}
}
