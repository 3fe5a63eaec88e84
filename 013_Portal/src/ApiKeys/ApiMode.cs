namespace Portal.ApiKeys
{
    /// <summary>
    /// Open, or closed to all but a limited set of clients.
    /// </summary>
    public enum ApiMode
    {
        Open,
        Closed
    }
}
