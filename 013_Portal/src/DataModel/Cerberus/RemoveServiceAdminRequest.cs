/*
 * Same service-plus-principal body as ServiceAdminRequest, under a separate type.
 */
namespace Portal.DataModel.Cerberus
{
    public class RemoveServiceAdminRequest : ServiceAdminRequest
    {
    }
}
