/*
 * Request that exposes an external target type from the newer entities namespace.
 */
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;

namespace Portal.DataModel.CerberusV2_2.Requests.Integrations
{
	public interface IExternalTargetRequest
	{
		ExternalTargetType ExternalTargetType { get; }
	}
}
