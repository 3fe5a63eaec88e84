/*
 * Specializes PermissionsResponseMapper for batch reads by swapping in a serializer that reads
 * ServiceInfo entries with consumer ids.
 */
using Portal.Common;
using Portal.DataModel.Permissions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Permissions.ResponseMappers
{
    internal class BatchGetPermissionsResponseMapper : PermissionsResponseMapper<ServiceInfo[]>
    {
        /// <summary>
        /// Replaces the base Deserialize; CanMap and Map are inherited, so only a 200 OK body
        /// reaches this method.
        /// </summary>
        protected override ServiceInfo[] Deserialize(Response response)
        {
            var serializer = new ServiceInfoWithConsumerIdSerializer();
            return serializer.DeserializeArray(response.Content.ToMemoryStream());
        }
    }
}
