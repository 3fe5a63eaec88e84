/*
 * Ping reply body that holds only its Status.
 */
namespace Portal.Common
{
	public class PingResponse
	{
		public PingStatus Status { get; set; }
	}
}
