/*
 * Ping outcomes without explicit values: Ok = 0, Init = 1, Warn = 2.
 */
namespace Portal.Common
{
	public enum PingStatus
	{
		Ok,
		Init,
		Warn,
	}
}
