namespace Portal.ApiKeys
{
    /// <summary>
    /// Changes to a collection: items to grant and items to revoke.
    /// </summary>
    public interface ICollectionPatch
    {
        string[] Granted { get; set; }

        string[] Revoked { get; set; }
    }
}
