/*
 * Request that exposes the service name it targets, read-only.
 */
namespace Portal.DataModel.CerberusV2
{
	public interface IServiceNameRequest
	{
		string Service { get; }
	}
}
