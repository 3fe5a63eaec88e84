namespace Portal.Auth
{
    /// <summary>
    /// Link in a v5 auth response.
    /// </summary>
    public class LinksV5
    {
        public string Href { get; set; }

        public string Rel { get; set; }
    }
}
