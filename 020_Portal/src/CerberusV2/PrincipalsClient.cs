using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Vostok.Logging.Abstractions;

namespace Portal.CerberusV2
{
	/// <summary>
	/// Client for the principal search routes. All calls are reads and use Forking2.
	/// </summary>
	internal class PrincipalsClient : IPrincipalsClient
	{
		internal PrincipalsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
		{
			log = settings.VostokLog;
			factory = new PrincipalsRequestsFactory(settings.AuthProvider);
			sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
		}

		/// <summary>
		/// Найти пользователей и группы с указанной ролью
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<SearchResponse<PrincipalAssignments>>> SearchAsync(SearchPrincipalsWithAssignmentRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// The SearchAsync overloads differ only by request type. Each one maps to its own
			// factory method and response type, so adding a request type means adding a matching
			// overload.
			return sender.SendAsync<SearchResponse<PrincipalAssignments>>(factory.SearchWithAssignment(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Поиск пользователей и групп по запросу с поддержкой фильтрации
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<SearchPrincipalsByQueryResponse>> SearchAsync(SearchPrincipalsByQueryRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync<SearchPrincipalsByQueryResponse>(factory.SearchByQuery(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Возвращает пользователей и группы, являющиеся держателями прав. 
		/// Опционально можно указать принципала, чтобы получить права только для него.
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<SearchResponse<PrincipalInfo>>> SearchAsync(SearchPrincipalsWithPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync<SearchResponse<PrincipalInfo>>(factory.SearchWithPermissions(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Возвращает пользователей и группы, право на объекты которых удовлетворяют критериям
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<SearchResponse<PrincipalPermissions>>> SearchAsync(SearchPrincipalsWithPermittedObjectsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// This returns SearchResponse from Portal.DataModel.CerberusV2. RolesClient spells out
			// Portal.DataModel.Cerberus.SearchResponse because it imports both namespaces.
			return sender.SendAsync<SearchResponse<PrincipalPermissions>>(factory.SearchWithPermittedObjects(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary> Get principals with rights<para/>WARNING: this route is deprecated. Please use OAuth sid on all management method. </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<SearchResponse<PrincipalWithRights>>> SearchAsync(SearchPrincipalsWithRightsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// SearchAsync and CountAsync take the same SearchPrincipalsWithRightsRequest. They
			// differ only in the factory route and in the element type of the result.
			return sender.SendAsync<SearchResponse<PrincipalWithRights>>(factory.SearchPrincipalsWithRights(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary> Get number of principals with rights<para/>WARNING: this route is deprecated. Please use OAuth sid on all management method. </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<SearchResponse<PrincipalWithRightsCount>>> CountAsync(SearchPrincipalsWithRightsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync<SearchResponse<PrincipalWithRightsCount>>(factory.CountPrincipalsWithRights(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// The sender is shared by every call on this instance.
		/// </summary>
		private readonly PrincipalsRequestsFactory factory;
		private readonly ILog log;
		private readonly IClusterClientRequestSender sender;
	}
}
