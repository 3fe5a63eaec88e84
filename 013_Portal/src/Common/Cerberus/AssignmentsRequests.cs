using System.Collections.Generic;
using Newtonsoft.Json;
using Portal.DataModel.Cerberus;

namespace Portal.Common.Cerberus
{
    /// <summary>
    /// The roles a principal holds in a service.
    /// </summary>
    public class GetPrincipalAssignmentsRequest
    {
        public string Service { get; set; }

        public Principal Principal { get; set; }
    }

    /// <summary>
    /// Grants and revokes roles of a principal in a service; the role lists are the body.
    /// </summary>
    public class UpdatePrincipalAssignmentsRequest
    {
        [JsonIgnore]
        public string Service { get; set; }

        [JsonIgnore]
        public Principal Principal { get; set; }

        public List<string> GrantRoles { get; set; }

        public List<string> RevokeRoles { get; set; }
    }
}
