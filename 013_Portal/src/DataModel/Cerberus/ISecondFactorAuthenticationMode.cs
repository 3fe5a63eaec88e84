/*
 * Settable flag telling whether a second authentication factor is needed.
 */
namespace Portal.DataModel.Cerberus
{
	public interface ISecondFactorAuthenticationMode
	{
		bool NeedSecondFactor { get; set; }
	}
}
