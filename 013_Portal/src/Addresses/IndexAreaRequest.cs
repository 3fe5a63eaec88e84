namespace Portal.Addresses
{
    /// <summary>
    /// Area lookup by postal index.
    /// </summary>
    public class IndexAreaRequest : RequestWithVersion
    {
        /// <summary>
        /// Почтовый индекс
        /// </summary>
        public string Index { get; set; }
    }
}
