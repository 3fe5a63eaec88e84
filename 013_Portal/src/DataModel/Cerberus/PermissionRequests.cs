/*
 * Request types for reading, setting and searching permissions. Batch reads wrap their principals
 * or role names in PrincipalsBatch or RolesBatch, whose list is fixed at construction. The older
 * set-permission types, marked Obsolete with a warning, target either a role (through
 * RoleNameRequest) or a principal, and optionally an object by name. SetPermissionsRequestV2
 * replaces them with one shape whose Recipient is any IPermittee and whose Target is any
 * IPermissionTarget. Principal searches filter by a text query, by principal types and by service.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Portal.Common.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Portal.DataModel.Cerberus.Utilities;

namespace Portal.DataModel.Cerberus
{
    public class BatchPrincipalPermissionsRequest : ServiceNameRequest
    {
        public PrincipalsBatch Principals { get; set; }
    }

    public class PrincipalsBatch
    {
        public PrincipalsBatch(List<Principal> principals)
        {
            Principals = principals;
        }

        /// <summary>
        /// Getter-only, so the list reference can't be replaced after construction, though its
        /// items can still be changed.
        /// </summary>
        public List<Principal> Principals { get; }
    }

    public class BatchRolePermissionsRequest : ServiceNameRequest
    {
        public RolesBatch Roles { get; set; }
    }

    public class RolesBatch
    {
        public RolesBatch(List<string> roles)
        {
            Roles = roles;
        }

        public List<string> Roles { get; }
    }

    public class GetPermissionsRequest : RoleNameRequest
    {
    }

    public class GetPrincipalPermissionsRequest : ServiceNameRequest
    {
        public Principal Principal { get; set; }
    }

    [Obsolete("Используйте SetPermissionsRequestV2. Jobs были переименованы в OperationsGroup")]
	public class SetPermissionByObjectNameRequest : SetPermissionsRequest, ISetPermissionsByObjectNameRequest
    {
        public string ObjectName { get; set; }
    }

    [Obsolete("Используйте SetPermissionsRequestV2. Jobs были переименованы в OperationsGroup")]
	public abstract class SetPermissionsRequest : RoleNameRequest, ISetPermissionsRequest
    {
        public PermissionUpdate Update { get; set; }
    }

	public class SetPermissionsRequestV2
	{
		public string Service { get; set; }
		/// <summary>
		/// Can hold, for example, a PrincipalPermittee or a RolePermittee, both of which are built
		/// only by internal constructors.
		/// </summary>
		public IPermittee Recipient { get; set; }
		public IPermissionTarget Target { get; set; }
		public PermissionUpdateV2 Update { get; set; }
	}

	[Obsolete("Используйте SetPermissionsRequestV2. Jobs были переименованы в OperationsGroup")]
	public class SetPrincipalPermissionsByObjectNameRequest : SetPrincipalPermissionsRequest, ISetPermissionsByObjectNameRequest
    {
        public string ObjectName { get; set; }
    }

	[Obsolete("Используйте SetPermissionsRequestV2. Jobs были переименованы в OperationsGroup")]
	public class SetPrincipalPermissionsRequest : ServiceNameRequest, ISetPermissionsRequest
    {
        public Principal Principal { get; set; }
        public PermissionUpdate Update { get; set; }
    }

    [Obsolete("Используйте SetPermissionsRequestV2. Jobs были переименованы в OperationsGroup")]
	public class SetServicePermissionsRequest : SetPermissionsRequest
    {

    }

    public class SearchPrincipalsByQueryRequest
    {
        public string SearchQuery { get; set; }

        /// <summary>
        /// Each type is written as its enum member name rather than as a number.
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public List<PrincipalType> PrincipalTypes { get; set; }

        public string Service { get; set; }
    }

    public class SearchPrincipalsWithOperationsGroupPermissionRequest : SearchPrincipalsWithPermissionRequest
    {
        public string OperationsGroup { get; set; }
    }
}
