/*
 * Identifies one permission record by consumer and resource id. A null, empty or whitespace
 * resource id throws ArgumentException, while any Guid, including Guid.Empty, is accepted.
 */
using System;

namespace Portal.DataModel.Permissions
{
    [Serializable]
    public class ServiceInfoId
    {
        public ServiceInfoId(Guid consumerId, string resourceId)
        {
            if (string.IsNullOrWhiteSpace(resourceId))
                throw new ArgumentException("Resource id cannot be null or whitespace", "resourceId");

            ConsumerId = consumerId;
            ResourceId = resourceId;
        }

        public Guid ConsumerId { get; }
        public string ResourceId { get; }

    }
}
