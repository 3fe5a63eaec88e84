using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    /// <summary>
    /// Resolved service and object permissions for a single principal or role.
    /// </summary>
    public class TotalPermissions
    {
        /// <summary>
        /// Приведенные сервисные права
        /// </summary>
        public ServicePermissions ServicePermissions { get; set; }

        /// <summary>
        /// Приведенные в соответствии с типом права доступа на объекты
        /// </summary>
        public List<ObjectPermissionsCollection> ObjectsPermissions { get; set; }
    }

    /// <summary>
    /// Older wire shape of TotalPermissions that uses the V1_5 members.
    /// </summary>
    internal class TotalPermissionsV1_5
    {
        public ServicePermissionsV1_5 ServicePermissions { get; set; }

        public List<ObjectPermissionsCollectionV1_5> ObjectsPermissions { get; set; }
    }
}
