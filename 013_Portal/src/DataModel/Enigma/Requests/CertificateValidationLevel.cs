/*
 * Certificate validation levels, None = 0 through Qualified = 3.
 */
namespace Portal.DataModel.Enigma.Requests
{
	public enum CertificateValidationLevel
        {
            None = 0,
            Valid = 1,
            Verified = 2,
            Qualified = 3
        }
}
