/*
 * Response listing the principals returned as service admins.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    public class GetServiceAdminsResponse
    {
        public IList<PrincipalInfo> Admins { get; set; }
    }
}
