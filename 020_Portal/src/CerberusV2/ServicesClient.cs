using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Vostok.Logging.Abstractions;

namespace Portal.CerberusV2
{
	/// <summary>
	/// Client for service registration, operation and administrator routes. Service and principal
	/// names are read from the request and passed to the factory as separate arguments.
	/// </summary>
	internal class ServicesClient : IServicesClient
	{
		internal ServicesClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
		{
			log = settings.VostokLog;
			factory = new ServicesRequestsFactory(settings.AuthProvider);
			sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
		}

		/// <summary>
		/// Получить регистрацию сервиса по его имени
		/// </summary>
		/// <param name="serviceName">Name of the service.</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<ServiceConfiguration>> GetService(string serviceName, TimeSpan? timeout = null, string sessionId = null)
		{
			// The service name goes straight to the factory. Any check for null or empty names
			// happens there or on the server.
			return sender.SendAsync<ServiceConfiguration>(factory.GetService(serviceName, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Получить список всех зарегистрированных сервисов.
		/// </summary>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<IList<ServiceConfiguration>>> GetServicesList(TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync<IList<ServiceConfiguration>>(factory.GetServicesList(sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// Зарегистрировать новый сервис
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> AddService(AddServiceRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync(factory.AddService(request, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> PatchService(PatchServiceRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync(factory.PatchService(request, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <param name="serviceName">Name of the service.</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> DeleteService(string serviceName, TimeSpan? timeout = null, string sessionId = null)
		{
			return sender.SendAsync(factory.DeleteService(serviceName, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <summary>
		/// Перед регистрацией операции ее имя проверяется на соответствие шаблону.
		/// Допустимы только буквы и цифры с верхним или нижним регистром.
		/// Наличие любых других символов приводит к ошибке.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> CreateOperation(CreateOperationRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// The cast to ServiceNameRequest reads Service through that type. If a request type
			// hides Service with a member of its own, this still gets the base value.
			var serviceName = ((ServiceNameRequest)request).Service;
			// The operation name is checked on the server against a pattern of letters and digits
			// only. Any other character makes the call return an error result.
			return sender.SendAsync(factory.CreateServiceOperation(serviceName, request.OperationName, request.Operation, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <summary>
		/// Получить список всех возможных для сервиса операций в Cerberus.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<IList<Operation>>> GetOperations(GetOperationsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// This is a read, so it forks to two replicas.
			var serviceName = ((ServiceNameRequest)request).Service;
			return sender.SendAsync<IList<Operation>>(factory.GetServiceOperations(serviceName, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <param name="request">The request.</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> UpdateOperation(UpdateOperationRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			// The update sends the name and body of the operation separately. The name is taken
			// from OperationName, not from inside Operation.
			var serviceName = ((ServiceNameRequest)request).Service;
			return sender.SendAsync(factory.UpdateServiceOperation(serviceName, request.OperationName, request.Operation, sessionId), RequestStrategy.Sequential2, log, timeout);
		}
		
		/// <param name="request">The request.</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult> DeleteOperation(DeleteOperationRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			var serviceName = ((ServiceNameRequest)request).Service;
			// Deleting an operation needs only the service name and the operation name; no body is
			// sent.
			return sender.SendAsync(factory.DeleteServiceOperation(serviceName, request.OperationName, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <summary>
		/// Возвращает список администраторов указанного сервиса
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <param name="sessionId">Идентификатор для отслеживания запросов</param>
		public Task<OperationResult<GetServiceAdminsResponse>> GetAdmins(GetServiceAdminsRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			var serviceName = ((ServiceNameRequest)request).Service;
			return sender.SendAsync<GetServiceAdminsResponse>(factory.GetServiceAdmins(serviceName, sessionId), RequestStrategy.Forking2, log, timeout);
		}

		/// <summary>
		/// The request is read through two base types, ServiceNameRequest for the service and
		/// ServiceAdminRequest for the principal.
		/// </summary>
		public Task<OperationResult> AddAdmin(AddServiceAdminRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			var serviceName = ((ServiceNameRequest)request).Service;
			var principalName = ((ServiceAdminRequest)request).Principal;
			return sender.SendAsync(factory.AddServiceAdmin(serviceName, principalName, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		/// <summary>
		/// The principal is read the same way as in AddAdmin. Removing an administrator is a write,
		/// so it uses Sequential2.
		/// </summary>
		public Task<OperationResult> RemoveAdmin(RemoveServiceAdminRequest request, TimeSpan? timeout = null, string sessionId = null)
		{
			var serviceName = ((ServiceNameRequest)request).Service;
			var principalName = ((ServiceAdminRequest)request).Principal;
			return sender.SendAsync(factory.RemoveServiceAdmin(serviceName, principalName, sessionId), RequestStrategy.Sequential2, log, timeout);
		}

		private readonly ServicesRequestsFactory factory;
		private readonly ILog log;
		private readonly IClusterClientRequestSender sender;
	}
}
