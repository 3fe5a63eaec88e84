/*
 * A scope bound to a client, with a display name, description and public flag. The two-argument
 * constructor sets only the name and client.
 */
using System;

namespace Portal.ApiKeys
{
    public class ScopeDto
    {
        public ScopeDto() {}

        public ScopeDto(string name, Guid clientId)
        {
            this.Name = name;
            this.ClientId = clientId;
        }

        public string Name { get; set; }

        public Guid ClientId { get; set; }

        public string FriendlyName { get; set; }

        public string Description { get; set; }

        public bool IsPublic { get; set; }
    }
}
