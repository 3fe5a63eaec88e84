namespace Portal.Addresses
{
    /// <summary>
    /// Batch decode by KLADR codes.
    /// </summary>
    public class DecodePackRequest : RequestWithVersion
    {
        /// <summary>
        /// Массив кодов записей из КЛАДР
        /// </summary>
        public string[] Codes { get; set; }
    }
}
