using System.Collections.Generic;
using Portal.DataModel.Common.Json;

namespace Portal.DataModel.Cerberus
{
    /// <summary>
    /// Administrators of a service.
    /// </summary>
    public class GetServiceAdminsResponse
    {
        public IList<PrincipalInfo> Admins { get; set; }
    }
}
