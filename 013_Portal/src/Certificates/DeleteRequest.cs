/*
 * Request naming the single certificate to delete by its thumbprint.
 */
namespace Portal.Certificates
{
    public class DeleteRequest
    {
        public string Thumbprint { get; set; }
    }
}
