/*
 * Wraps an upload identifier string, rejecting null but accepting empty.
 */
using System;

namespace Drive2.ServiceModel
{
    public class UploadId
    {
        public UploadId(string id)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
        }

        public string Id { get; }
    }
}
