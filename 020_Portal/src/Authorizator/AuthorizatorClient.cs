/*
 * Exposes the authorizator service operations as asynchronous calls. Each public method asks
 * AuthorizatorRequestFactory for a finished Request, then hands it to one shared
 * ClusterClientRequestSender together with a request strategy, the shared log and the caller's
 * optional timeout. The constructor wires that sender to the authorizator cluster factory and the
 * Authorizator response handler. The events client uses a second cluster factory and is built on
 * first use. The Get… methods use MinimalTimeFirstFireForking3; creations, migration, setting
 * permissions, binding and deleting objects or admins use Sequential2; deleting a permission or
 * unbinding use Forking3.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Authorizator;
using Vostok.Logging.Abstractions;

namespace Portal.Authorizator
{
    public class AuthorizatorClient : IAuthorizatorClient
    {
        /// <summary>
        /// Holds settings.AuthProvider, so every Request handed to the sender has already been
        /// built with it.
        /// </summary>
        private readonly AuthorizatorRequestFactory factory;
        /// <summary>
        /// One sender serves every method here, so its default timeout, log and cluster setup apply
        /// to all calls unless a method receives its own timeout.
        /// </summary>
        private readonly ClusterClientRequestSender sender;
        private readonly ILog log;
        private readonly ClientSettings settings;
        /// <summary>
        /// Kept only so the events client can be created later from the same settings.
        /// </summary>
        private readonly IClusterClientFactory eventsClusterClientFactory;
        /// <summary>
        /// Stays null until Events is first read.
        /// </summary>
        private IAuthorizatorEventsClient events;

        /// <summary>
        /// settings is dereferenced at once, so it must not be null. UnderlyingClientSettings may
        /// be null; the null-conditional then passes a null setup to the sender.
        /// </summary>
        internal AuthorizatorClient(ClientSettings settings, IClusterClientFactory authorizatorClusterClientFactory, IClusterClientFactory eventsClusterClientFactory)
        {
            log = settings.VostokLog;
            this.settings = settings;
            this.eventsClusterClientFactory = eventsClusterClientFactory;
            factory = new AuthorizatorRequestFactory(settings.AuthProvider);

            sender = new ClusterClientRequestSender(
                authorizatorClusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Authorizator),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Built on first read from the stored settings and events factory, then cached; later
        /// reads return the same instance.
        /// </summary>
        public IAuthorizatorEventsClient Events => events ?? (events = new AuthorizatorEventsClient(settings, eventsClusterClientFactory));

        /// <summary>
        /// Object-only overload: it asks for GET authorizator/v1.1/{objectId}/permissions, with no
        /// subject in the path.
        /// </summary>
        public Task<OperationResult<AuthorizatorAccessLevel>> GetPermissionsAsync(Identifier objectId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<AuthorizatorAccessLevel>(factory.BuildGetPermissionsRequest(objectId, sessionId), RequestStrategy.MinimalTimeFirstFireForking3, log, timeout);
        }

        /// <summary>
        /// Argument order matches the factory method; the path it builds puts the object first and
        /// the subject second.
        /// </summary>
        public Task<OperationResult<AuthorizatorAccessLevel>> GetPermissionsAsync(Identifier subjectId, Identifier objectId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<AuthorizatorAccessLevel>(factory.BuildGetPermissionsForSubjectRequest(subjectId, objectId, sessionId), RequestStrategy.MinimalTimeFirstFireForking3, log, timeout);
        }

        public Task<OperationResult<OptionalPermissionResult[]>> BatchGetPermissionsAsync(Identifier[] objectIds, TimeSpan? timeout = null, string sessionId = null)
        {
            // The identifiers travel as the body of a POST to authorizator/v1.1/permissions. The
            // reply is read as one OptionalPermissionResult per entry.
            return sender.SendAsync<OptionalPermissionResult[]>(factory.BuildBatchGetPermissionsRequest(objectIds, sessionId), RequestStrategy.MinimalTimeFirstFireForking3, log, timeout);
        }

        public Task<OperationResult> SetPermissionsAsync(Identifier subjectId, Identifier objectId, AuthorizatorAccessLevel accessLevel, TimeSpan? timeout = null, string sessionId = null)
        {
            // The public signature takes the subject first, but the factory takes the object
            // first. The swap keeps the path as
            // authorizator/v1.1/{objectId}/permissions/{subjectId}.
            return sender.SendAsync(factory.BuildSetPermissionRequest(objectId, subjectId, accessLevel, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> DeletePermissionsAsync(Identifier subjectId, Identifier objectId, TimeSpan? timeout = null, string sessionId = null)
        {
            // Same subject/object swap as SetPermissionsAsync, sent here as DELETE on that
            // permission path.
            return sender.SendAsync(factory.BuildDeletePermissionRequest(objectId, subjectId, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult> BindAsync(Identifier containerId, Identifier objectId, TimeSpan? timeout = null, string sessionId = null)
        {
            // Container comes first here and second in the factory. The result is PUT
            // authorizator/v1.1/{objectId}/bindings/{containerId}.
            return sender.SendAsync(factory.BuildBindRequest(objectId, containerId, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> UnbindAsync(Identifier containerId, Identifier objectId, TimeSpan? timeout = null, string sessionId = null)
        {
            // Same swap as BindAsync, sent as DELETE on the binding path.
            return sender.SendAsync(factory.BuildUnbindRequest(objectId, containerId, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<Identifier[]>> GetContainersAsync(Identifier objectId, TimeSpan? timeout = null, string sessionId = null)
        {
            // Reads the object's bindings collection; the reply is a list of container
            // identifiers.
            return sender.SendAsync<Identifier[]>(factory.BuildGetContainersRequest(objectId, sessionId), RequestStrategy.MinimalTimeFirstFireForking3, log, timeout);
        }

        public Task<OperationResult> CreateObjectAsync(Identifier objectId, Identifier containerId, TimeSpan? timeout = null, string sessionId = null)
        {
            // The container is not part of the path; the factory appends it as the "container"
            // query parameter.
            return sender.SendAsync(factory.BuildCreateObjectRequest(objectId, containerId, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> CreateObjectAsync(Identifier objectId, TimeSpan? timeout = null, string sessionId = null)
        {
            // Passing null makes the factory leave out the container query parameter, so only PUT
            // on the object path is sent.
            return sender.SendAsync(factory.BuildCreateObjectRequest(objectId, null, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> DeleteObjectAsync(Identifier objectId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.BuildDeleteObjectRequest(objectId, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> MigrateObjectAsync(Identifier objectId, Identifier newObjectId, TimeSpan? timeout = null, string sessionId = null)
        {
            // POST to authorizator/v1.1/{objectId}/migrateTo/{newObjectId}, with no body.
            return sender.SendAsync(factory.BuildMigrateObjectRequest(objectId, newObjectId, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> CreateAdminAsync(Identifier subjectId, AuthorizatorAccessLevel level, AuthorizatorObjectType objectType = default(AuthorizatorObjectType), TimeSpan? timeout = null, string sessionId = null)
        {
            // The factory takes objectType before level. If objectType is left at its default, the
            // factory omits it from the query.
            return sender.SendAsync(factory.BuildCreateAdminRequest(subjectId, objectType, level, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> DeleteAdminAsync(Identifier subjectId, AuthorizatorObjectType objectType = default(AuthorizatorObjectType), TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.BuildDeleteAdminRequest(subjectId, objectType, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult<AuthorizatorAccessLevel>> GetAdminPermissionsAsync(Identifier subjectId, AuthorizatorObjectType objectType = default(AuthorizatorObjectType), TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<AuthorizatorAccessLevel>(factory.BuildGetAdminPermissionsRequest(subjectId, objectType, sessionId), RequestStrategy.MinimalTimeFirstFireForking3, log, timeout);
        }

        public Task<OperationResult<AdminPermission[]>> GetAllAdminPermissionsAsync(Identifier subject, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<AdminPermission[]>(factory.BuildGetAllAdminPermissionsRequest(subject, sessionId), RequestStrategy.MinimalTimeFirstFireForking3, log, timeout);
        }

        public Task<OperationResult<PermissionsCollection>> GetAllPermissionsAsync(Identifier subjectId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<PermissionsCollection>(factory.BuildGetAllPermissionsRequest(subjectId, sessionId), RequestStrategy.MinimalTimeFirstFireForking3, log, timeout);
        }

        /// <summary>
        /// The defaults match the factory's checks, so calling with both defaults sends a bare GET
        /// authorizator/v1.1/permissions/admins with no query parameters.
        /// </summary>
        public Task<OperationResult<Identifier[]>> GetAdminsAsync(AuthorizatorObjectType objectType = default(AuthorizatorObjectType), AuthorizatorAccessLevel minimalLevel = AuthorizatorAccessLevel.ReadWrite, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<Identifier[]>(factory.BuildGetAdmins(objectType, minimalLevel, sessionId), RequestStrategy.MinimalTimeFirstFireForking3, log, timeout);
        }
    }
}
