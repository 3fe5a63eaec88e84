/*
 * Reads and writes Cerberus permissions for roles and principals. Reads go straight to the sender
 * with Forking2 and a typed mapper. Every write, whichever request type the caller uses, is
 * converted by ConvertSetRequestToV2 into a SetPermissionsRequestV2. The V2 SetPermissions
 * overload then sends it, so one Sequential2 path handles all permission updates. The conversion
 * fills service, operation lists and target. Each legacy overload then sets the recipient, a role
 * or a principal, before sending.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Vostok.Logging.Abstractions;

namespace Portal.Cerberus
{
    internal class PermissionsClient : IPermissionsClient
    {
        private readonly PermissionsRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        internal PermissionsClient(ClientSettings settings, ClientEx.Common.ClusterClient.IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new PermissionsRequestsFactory(settings.AuthProvider);
            
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup()
            );
        }

        /// <inheritdoc cref="IPermissionsClient.GetPermissions(GetPermissionsRequest,TimeSpan?,string)"/>
        public Task<OperationResult<Permissions>> GetPermissions(GetPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Role permissions are fetched through GetRolePermissions and mapped to a Permissions
            // body.
            return sender.SendAsync(
                factory.GetRolePermissions(request, sessionId),
                RequestStrategy.Forking2, 
                OperationResultFactory<Permissions>.Instance,
                SuccessfulResponseMapper<Permissions>.Instance, 
                log, 
                timeout
            );
        }

        /// <inheritdoc cref="IPermissionsClient.SetPermissions(SetPermissionsRequest,TimeSpan?,string)"/>
        public Task<OperationResult> SetPermissions(SetPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // ReSharper disable once PossibleInvalidCastException
            var requestV2 = ConvertSetRequestToV2(request);
            // The request must also be a RoleNameRequest, otherwise this cast throws
            // InvalidCastException. Conversion runs first, so an unsupported request type throws
            // ArgumentOutOfRangeException from ConvertSetRequestToV2 before the cast is reached.
            requestV2.Recipient = Permittee.Role(((RoleNameRequest) request).Role);
            // Recipient is set only after conversion, because ConvertSetRequestToV2 fills service,
            // update and target but leaves the recipient unset.
            return SetPermissions(requestV2, timeout, sessionId);
        }
        
        /// <inheritdoc cref="IPermissionsClient.SetPermissions(SetPermissionsRequestV2,TimeSpan?,string)"/>
        public Task<OperationResult> SetPermissions(SetPermissionsRequestV2 request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Every permission write ends here. It returns only the outcome, with no response
            // body.
            return sender.SendAsync(
                factory.SetPermissions(request, sessionId),
                RequestStrategy.Sequential2, 
                log, 
                timeout
            );
        }

        /// <inheritdoc cref="IPermissionsClient.GetPermissions(GetPrincipalPermissionsRequest,TimeSpan?,string)"/>
        public Task<OperationResult<Permissions>> GetPermissions(GetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Same read shape as the role overload, but the request is built by
            // GetPrincipalPermissions from a principal request.
            return sender.SendAsync(
                factory.GetPrincipalPermissions(request, sessionId),
                RequestStrategy.Forking2, 
                OperationResultFactory<Permissions>.Instance,
                SuccessfulResponseMapper<Permissions>.Instance, 
                log, 
                timeout
            );
        }

        /// <inheritdoc cref="IPermissionsClient.BatchGetPermissions(BatchPrincipalPermissionsRequest,TimeSpan?,string)"/>
        public Task<OperationResult<BatchPermissionsResponse>> BatchGetPermissions(BatchPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // One request fetches permissions for several principals, mapped to
            // BatchPermissionsResponse.
            return sender.SendAsync(
                factory.BatchPrincipalPermissions(request, sessionId), 
                RequestStrategy.Forking2,
                OperationResultFactory<BatchPermissionsResponse>.Instance,
                SuccessfulResponseMapper<BatchPermissionsResponse>.Instance,
                log, 
                timeout
            );
        }
        
        /// <inheritdoc cref="IPermissionsClient.BatchGetPermissions(BatchRolePermissionsRequest,TimeSpan?,string)"/>
        public Task<OperationResult<BatchRolePermissionsResponse>> BatchGetPermissions(BatchRolePermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Calls the factory's BatchPrincipalPermissions with a role request. C# picks the
            // factory overload from the request's static type, and the reply is mapped to
            // BatchRolePermissionsResponse.
            return sender.SendAsync(
                factory.BatchPrincipalPermissions(request, sessionId), 
                RequestStrategy.Forking2,
                OperationResultFactory<BatchRolePermissionsResponse>.Instance,
                SuccessfulResponseMapper<BatchRolePermissionsResponse>.Instance,
                log, 
                timeout
            );
        }

        /// <inheritdoc cref="IPermissionsClient.SetPermissions(SetPrincipalPermissionsRequest,TimeSpan?,string)"/>
        public Task<OperationResult> SetPermissions(SetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // SetPrincipalPermissionsRequest is passed as an ISetPermissionsRequest. Its runtime
            // type selects the target inside the conversion.
            var requestV2 = ConvertSetRequestToV2(request);
            // The recipient becomes the principal from the request, mirroring how the role
            // overload sets a role.
            requestV2.Recipient = Permittee.Principal(request.Principal);
            return SetPermissions(requestV2, timeout, sessionId);
        }

        /// <inheritdoc cref="IPermissionsClient.GetCumulativePermissions(GetPrincipalPermissionsRequest,TimeSpan?,string)"/>
        public Task<OperationResult<IList<PrincipalCumulativePermissions>>> GetCumulativePermissions(GetPrincipalPermissionsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Takes the same request type as the principal GetPermissions but calls a different
            // factory method and returns an IList of PrincipalCumulativePermissions.
            return sender.SendAsync(
                factory.GetCumulativePermissions(request, sessionId),
                RequestStrategy.Forking2, 
                OperationResultFactory<IList<PrincipalCumulativePermissions>>.Instance,
                SuccessfulResponseMapper<IList<PrincipalCumulativePermissions>>.Instance, 
                log, 
                timeout
            );
        }

        /// <summary>
        /// Builds the V2 body shared by both legacy set overloads. Recipient is left unset for the
        /// caller to fill.
        /// </summary>
        private static SetPermissionsRequestV2 ConvertSetRequestToV2(ISetPermissionsRequest request)
        {
            // Job lists are carried over as operations-group lists: AllowedJobs goes to
            // AllowedOperationsGroups and DeniedJobs to DeniedOperationsGroups.
            var converted = new SetPermissionsRequestV2
            {
                Service = request.Service,
                // ReSharper disable once UseObjectOrCollectionInitializer
                Update = new PermissionUpdateV2
                {
                    AllowedOperations = request.Update.AllowedOperations,
                    DeniedOperations = request.Update.DeniedOperations,
                    AllowedOperationsGroups = request.Update.AllowedJobs,
                    DeniedOperationsGroups = request.Update.DeniedJobs
                }
            };

            // The target is chosen by the request's runtime type. Cases are tested top to bottom
            // and the first matching type wins, so a type that matches several cases gets the
            // earlier target.
            switch (request)
            {
                // Both object-name request types target one named object, copying only ObjectName.
                case SetPermissionByObjectNameRequest objectNameRequest:
                    converted.Target = new ObjectByNameTarget
                    {
                        ObjectName = objectNameRequest.ObjectName
                    };
                    break;
                case SetPrincipalPermissionsByObjectNameRequest objectNameRequest:
                    converted.Target = new ObjectByNameTarget
                    {
                        ObjectName = objectNameRequest.ObjectName
                    };
                    break;
                // Service-wide requests, whether for a role or a principal, target the whole
                // service and carry no object name.
                case SetServicePermissionsRequest _:
                    converted.Target = new WholeServiceTarget();
                    break;
                case SetPrincipalPermissionsRequest _:
                    converted.Target = new WholeServiceTarget();
                    break;
                default:
                    // Any other ISetPermissionsRequest implementation is rejected, so a new
                    // request type needs its own case here before it can be sent.
                    throw new ArgumentOutOfRangeException($"Unsupported request type {request.GetType().FullName}");
            }

            return converted;
        }
    }
}
