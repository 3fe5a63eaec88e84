/*
 * Internal request carrying a service name and a permission update.
 */
using Portal.DataModel.Cerberus.Entities;

namespace Portal.DataModel.Cerberus
{
	internal interface ISetPermissionsRequest
	{
		string Service { get; set; }
		PermissionUpdate Update { get; set; }
	}
}
