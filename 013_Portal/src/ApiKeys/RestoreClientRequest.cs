/*
 * Request to restore the client named by the path id; it adds no fields.
 */
namespace Portal.ApiKeys
{
    public class RestoreClientRequest : ClientRequest
    {
    }
}
