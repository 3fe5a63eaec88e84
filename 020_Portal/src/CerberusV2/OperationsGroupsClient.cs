/*
 * Client for creating, reading, updating and deleting operations groups in the Cerberus service.
 * Each method asks the request factory to build a request from the typed request and the optional
 * sessionId. It then passes that request to the shared sender with a request strategy, a result
 * factory and a response mapper. The constructor builds the factory and sender once from one
 * settings object, and the client keeps them for its lifetime.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Logging.Abstractions;

namespace Portal.CerberusV2
{
	internal class OperationsGroupsClient : IOperationsGroupsClient
	{
		internal OperationsGroupsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
		{
			log = settings.VostokLog;
			factory = new OperationsGroupsRequestsFactory(settings.AuthProvider);
			// The sender gets the response handler for ServiceType.Cerberus and the settings'
			// default timeout. A method may still pass its own timeout. When
			// UnderlyingClientSettings is null, the sender gets null as the cluster setup.
			sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
		}

		/// <summary>
		/// Создает новую группу операций
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> CreateOperationsGroup(CreateOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// Writes use Sequential2 with the non-generic OperationResultFactory and
			// SuccessfulResponseMapper, so the result holds only the outcome and no typed payload.
			return sender.SendAsync(factory.CreateOperationsGroup(request, sessionId), RequestStrategy.Sequential2, OperationResultFactory.Instance, SuccessfulResponseMapper.Instance, log, timeout);
		}

		/// <summary>
		/// Возвращает группы операций, в которых участвует сервиc
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<GetOperationsGroupsResponse>> GetOperationsGroups(GetOperationsGroupsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// This read uses Forking3 instead of Sequential2. Its generic factory and mapper give
			// a result that carries a GetOperationsGroupsResponse.
			return sender.SendAsync(factory.GetOperationsGroups(request, sessionId), RequestStrategy.Forking3, OperationResultFactory<GetOperationsGroupsResponse>.Instance, SuccessfulResponseMapper<GetOperationsGroupsResponse>.Instance, log, timeout);
		}

		/// <summary>
		/// Обновляет группу операций
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> UpdateOperationsGroup(UpdateOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync(factory.UpdateOperationsGroup(request, sessionId), RequestStrategy.Sequential2, OperationResultFactory.Instance, SuccessfulResponseMapper.Instance, log, timeout);
		}

		/// <summary>
		/// Удаляет группу операций. 
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> DeleteOperationsGroup(DeleteOperationsGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// Same pattern as the other writes: the response body is not mapped into a payload.
			return sender.SendAsync(factory.DeleteOperationsGroup(request, sessionId), RequestStrategy.Sequential2, OperationResultFactory.Instance, SuccessfulResponseMapper.Instance, log, timeout);
		}

		private readonly OperationsGroupsRequestsFactory factory;
		private readonly ILog log;
		private readonly IClusterClientRequestSender sender;
	}
}
