/*
 * Request body carrying a single user id.
 */
using System;

namespace Portal.DataModel.Cerberus
{
    public class GetUserServicesRequest
    {
        public Guid UserId { get; set; }
    }
}
