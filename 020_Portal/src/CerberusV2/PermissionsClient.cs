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
	/// Client for the permission routes. Every read uses Forking2 and the single write, SetAsync,
	/// uses Sequential2.
	/// </summary>
	internal class PermissionsClient : IPermissionsClient
	{
		internal PermissionsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
		{
			log = settings.VostokLog;
			factory = new PermissionsRequestsFactory(settings.AuthProvider);
			// The timeout argument of each call is passed on to the sender alongside the default
			// timeout given here. A null timeout leaves the choice of limit to the sender.
			sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
		}

		/// <summary>
		/// Получить полные права для конкретной роли на все объекты.
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<GetPermissionsPesponse>> GetAsync(GetRolePermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// This overload and the one taking GetPrincipalPermissionsRequest share the name Get
			// on both this client and the factory. The compile-time type of the request decides
			// which route is used.
			return sender.SendAsync<GetPermissionsPesponse>(factory.Get(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Получить полные права для конкретного пользователя или группы на все объекты.
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<GetPermissionsPesponse>> GetAsync(GetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync<GetPermissionsPesponse>(factory.Get(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Получить полные права для ролей на объекты в равных пропорциях.
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<GetRolesPermissionsBatchResponse>> BatchGetAsync(GetRolesPermissionsBatchRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// The batch overloads are also chosen by request type. A role batch returns
			// GetRolesPermissionsBatchResponse and a principal batch returns
			// GetPrincipalsPermissionsBatchResponse.
			return sender.SendAsync<GetRolesPermissionsBatchResponse>(factory.BatchGet(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Получить полные права для пользователей или групп на объекты в равных пропорциях.
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<GetPrincipalsPermissionsBatchResponse>> BatchGetAsync(GetPrincipalsPermissionsBatchRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync<GetPrincipalsPermissionsBatchResponse>(factory.BatchGet(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Задать значения прав для роли или пользователя на указанные объекты.
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> SetAsync(SetPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// Setting permissions changes server state, so it is sent in sequence rather than
			// forked to several replicas at once.
			return sender.SendAsync(factory.Set(request, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <summary>
		/// Вернуть суммарные (объединенные) права принципала, учитывая права за вычетом запретов
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<GetCumulativePermissionsResponse>> GetCumulativeAsync(GetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// This takes the same request type as GetAsync but calls the cumulative route and
			// returns a different response type.
			return sender.SendAsync<GetCumulativePermissionsResponse>(factory.GetCumulative(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		private readonly PermissionsRequestsFactory factory;
		private readonly ILog log;
		private readonly IClusterClientRequestSender sender;
	}
}
