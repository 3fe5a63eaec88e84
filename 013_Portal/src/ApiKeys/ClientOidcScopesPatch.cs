/*
 * Lists the scope names to grant a client and the scope names to revoke.
 */
namespace Portal.ApiKeys
{
    public class ClientOidcScopesPatch : ICollectionPatch
    {
        public string[] Granted { get; set; }
        public string[] Revoked { get; set; }
    }
}
