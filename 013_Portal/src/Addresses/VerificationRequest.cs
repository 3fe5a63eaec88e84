namespace Portal.Addresses
{
    /// <summary>
    /// Verification of one structured address.
    /// </summary>
    public class VerificationRequest : RequestWithVersion
    {
        /// <summary>
        /// Адрес для верификации
        /// </summary>
        public Address Address{ get; set; }
    }
}
