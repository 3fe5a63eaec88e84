/*
 * Declares a class with no members, so it carries no data.
 */
namespace Portal.DataModel.Cerberus.Entities
{
    public class IPermissiosnUpdate
    {
        
    }
}
