/*
 * Fetches one user by id, with optional flags for deleted entities and aliases.
 */
using System;

namespace Portal.Requisites.Requests
{
    public class GetUserRequest
    {
        public Guid UserId { get; set; }
        public bool? IgnoreDeletedFlag { get; set; }
        public bool? IgnoreAliasHandling { get; set; }
    }
}
