/*
 * Groups the core requisites, invites and API key clients behind one read-only property each.
 */
using Portal.ClientEx.ApiKeys.Core;
using Portal.ClientEx.Invites.Core;
using Portal.ClientEx.Requisites.Core;

namespace Portal.ClientEx.Common.PortalClient.Core {
	public interface ICorePortalClient {
		ICoreRequisitesClient Requisites { get; }
		ICoreInvitesClient Invites { get; }
		ICoreApiKeyClient ApiKeyClient { get; }
	}
}
