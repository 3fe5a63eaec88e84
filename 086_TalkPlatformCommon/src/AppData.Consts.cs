/*
 * Enums for mobile number output formats and for owner kinds.
 */
namespace Talk.Platform.Common
{
	public enum MobileNumberFormat
	{
		ForDealer = 0,
		International = 1,
		Normalized = 2
	}

	public enum OwnerType
	{
		User = 0,
		Application = 1,
		Anonymous = 2
	}
}
