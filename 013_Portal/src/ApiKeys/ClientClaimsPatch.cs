/*
 * Lists the claim names to grant a client and the claim names to revoke.
 */
namespace Portal.ApiKeys
{
    public class ClientClaimsPatch : ICollectionPatch
    {
        public string[] Granted { get; set; }
        public string[] Revoked { get; set; }
    }
}
