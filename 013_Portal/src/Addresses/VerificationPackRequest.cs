namespace Portal.Addresses
{
    /// <summary>
    /// Batch verification of structured addresses.
    /// </summary>
    public class VerificationPackRequest : RequestWithVersion
    {
        /// <summary>
        /// Массив адресов для верификации
        /// </summary>
        public Address[] Addresses{ get; set; }
    }
}
