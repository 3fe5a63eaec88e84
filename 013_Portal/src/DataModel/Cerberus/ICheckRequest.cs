/*
 * Request fields that carry a client session id and a service name.
 */
namespace Portal.DataModel.Cerberus
{
	public interface ICheckRequest
	{
		string ClientSessionId { get; set; }
		string Service { get; set; }
	}
}
