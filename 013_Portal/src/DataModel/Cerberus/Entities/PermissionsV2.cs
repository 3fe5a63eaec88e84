/*
 * Two shapes of a permission update that list operations and operation groups to allow or deny.
 * PermissionUpdate uses the older Jobs naming and is marked obsolete, while PermissionUpdateV2
 * implements IPermissiosnUpdate.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    [Obsolete("Используйте PermissionUpdateV2. Jobs были переименованы в OperationsGroup")]
    public class PermissionUpdate
    {
        public List<string> AllowedOperations { get; set; }

        public List<string> AllowedJobs { get; set; }

        public List<string> DeniedOperations { get; set; }

        public List<string> DeniedJobs { get; set; }
    }

    public class PermissionUpdateV2 : IPermissiosnUpdate
    {
        public List<string> AllowedOperations { get; set; }

        public List<string> AllowedOperationsGroups { get; set; }

        public List<string> DeniedOperations { get; set; }

        public List<string> DeniedOperationsGroups { get; set; }
    }
}
