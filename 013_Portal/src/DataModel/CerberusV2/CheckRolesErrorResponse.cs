/*
 * Same shape as CheckAccessErrorResponse; it declares no members of its own.
 */
namespace Portal.DataModel.CerberusV2
{
	internal class CheckRolesErrorResponse : CheckAccessErrorResponse
	{
	}
}
