using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Portal.DataModel.CerberusV2;
using Vostok.Logging.Abstractions;

namespace Portal.CerberusV2
{
	/// <summary>
	/// Client for role routes. Both Portal.DataModel.Cerberus and Portal.DataModel.CerberusV2 are
	/// imported here, so search results name the SearchResponse type in full.
	/// </summary>
	internal class RolesClient : IRolesClient
	{
		internal RolesClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
		{
			log = settings.VostokLog;
			factory = new RolesRequestsFactory(settings.AuthProvider);
			sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
		}

		/// <summary>
		/// Удаляет роль и очищает все места, где она была использована.
		/// 
		/// Может работать очень долго, если роль добавлена ко многим объектам.
		/// 
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> DeleteRole(DeleteRoleRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// Deleting a role can run for a long time on the server. The timeout passed here
			// should allow for that, and the call is sent in sequence rather than forked to
			// several replicas.
			return sender.SendAsync(factory.DeleteRole(request, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <summary>
		/// Возвращает определение указанной роли.
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<BaseRole>> GetRole(GetRoleRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// GetRole and GetServiceRoles pass an explicit result factory and mapper for BaseRole.
			// The other calls use the sender's generic overload instead.
			return sender.SendAsync(factory.GetRole(request, sessionId), RequestStrategy.Forking2, OperationResultFactory<BaseRole>.Instance, SuccessfulResponseMapper<BaseRole>.Instance, log, timeout);
		}

		/// <summary>
		/// Возвращает список всех ролей определенного сервиса.
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<IList<BaseRole>>> GetServiceRoles(GetServiceRolesRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync(factory.GetServiceRoles(request, sessionId), RequestStrategy.Forking2, OperationResultFactory<IList<BaseRole>>.Instance, SuccessfulResponseMapper<IList<BaseRole>>.Instance, log, timeout);
		}

		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> AddRole(AddRoleRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// Adding and patching roles change state, so they use Sequential2.
			return sender.SendAsync(factory.AddRole(request, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> PatchRole(PatchRoleRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync(factory.PatchRole(request, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <summary>
		/// Возвращает объекты указанного типа, для которых заданы права дляролей.
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<RolePermissions>>> SearchAsync(SearchRolesWithPermittedObjectsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// The full name Portal.DataModel.Cerberus is needed because SearchResponse exists in
			// both imported namespaces.
			return sender.SendAsync<Portal.DataModel.Cerberus.SearchResponse<RolePermissions>>(factory.SearchWithPermittedObjects(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Поиск существующих ролей по префиксу их имени
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<BaseRole>>> SearchByPrefixAsync(SearchRolesByPrefixRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync<Portal.DataModel.Cerberus.SearchResponse<BaseRole>>(factory.SearchByPrefix(request, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		private readonly RolesRequestsFactory factory;
		private readonly ILog log;
		private readonly IClusterClientRequestSender sender;
	}
}
