/*
 * Returns the created client's id with an API key string.
 */
using System;

namespace Portal.ApiKeys
{
    public class CreatedClientResponse
    {
        public Guid ClientId { get; set; }
        public string ApiKey { get; set; }
    }
}
