/*
 * Access check result holding the role names in UserRolesList.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.Cerberus
{
    public class CheckAccessResponse
    {
        public IList<string> UserRolesList { get; set; }
    }
}
