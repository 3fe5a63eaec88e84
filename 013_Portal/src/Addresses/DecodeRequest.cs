namespace Portal.Addresses
{
    /// <summary>
    /// Decode of a single KLADR code.
    /// </summary>
    public class DecodeRequest : RequestWithVersion
    {
        /// <summary>
        /// Код записи из КЛАДР
        /// </summary>
        public string Code { get; set; }
    }
}
