/*
 * Asks for the password leak level of the user given by UserId.
 */
using System;

namespace Portal.DataModel.Auth
{
    public class GetPassLeakedLevelRequest
    {
        public Guid UserId { get; set; }
    }
}
