namespace Portal.ApiKeys
{
    /// <summary>
    /// How a key value is given: as plain text or as its hash.
    /// </summary>
    public enum ApiKeyStorageFormat
    {
        Plain,
        Hash
    }
}
