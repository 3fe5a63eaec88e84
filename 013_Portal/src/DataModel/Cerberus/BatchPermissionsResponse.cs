/*
 * Response pairing each principal with its permissions. The internal V1_5 variant holds the same
 * pairs with PermissionsV1_5 values.
 */
using System.Collections.Generic;
using Portal.DataModel.Cerberus.Entities;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    public class BatchPermissionsResponse
    {
        public List<GivenPrincipalPermissions> PrincipalPermissions { get; set; }
    }
    
    internal class BatchPermissionsResponseV1_5
    {
        public List<GivenPrincipalPermissionsV1_5> PrincipalPermissions { get; set; }
    }
}
