/*
 * Client contract for service permissions. It reads one permission by customer and resource id,
 * all permissions of a customer, or a batch by ids, and it writes or deletes sets of ServiceInfo
 * for a consumer. Events exposes the matching event reads, and every call accepts an optional
 * timeout.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.ClientEx.Permissions.ResponseMappers;
using Portal.Common;
using Portal.DataModel.Permissions;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Permissions
{
    public interface IPermissionsClient
    {
        IPermissionsEventClient Events { get; }

        Task<OperationResult<ServiceInfo>> GetPermission(Guid customerId, string resourceId, TimeSpan? timeout = default);

        Task<OperationResult<ServiceInfo[]>> GetPermissions(Guid customerId, TimeSpan? timeout = default);

        Task<OperationResult<ServiceInfo[]>> BatchGetPermissions(ServiceInfoId[] serviceInfoIds, TimeSpan? timeout = default);

        Task<OperationResult> WritePermissions(Guid consumerId, ServiceInfo[] serviceInfos, TimeSpan? timeout = default);

        Task<OperationResult> DeletePermissions(Guid consumerId, ServiceInfo[] serviceInfos, TimeSpan? timeout = default);
    }
}
