/*
 * Certificate holder legal status; Unknown is 3, not the zero default.
 */
namespace Portal.DataModel.Certificates.Constants
{
	public enum CertificateLegalStatus
	{
		LegalEntity = 0,
		IndividualEntrepreneur = 1,
		Person = 2,
		Unknown = 3
	}
}
