/*
 * Lists the role names a principal holds in one service, together with its display name.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
    public class PrincipalRoles
    {
        public Principal Principal { get; set; }

		public string FriendlyName { get; set; }

		public string Service { get; set; }

        public IList<string> Roles { get; set; }
    }
}
