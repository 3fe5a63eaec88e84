namespace Portal.Common
{
    /// <summary>
    /// The Portal services; a member's name is its key in the Alwiss gateway topology.
    /// </summary>
    public enum ServiceType
    {
        Addresses,
        Fias,
        Requisites,
        Certificates,
        Authorizator,
        Permissions,
        BillingAccounts,
        Auth,
        Predictor,
        ApiKeyResolver,
        Events,
        Sessions,
        Cerberus,
        Enigma,
        EnigmaPublic,
        EnigmaProxy,
        Invites,
        Heracles
    }
}
