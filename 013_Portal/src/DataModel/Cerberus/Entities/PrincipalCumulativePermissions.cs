using Newtonsoft.Json;
using Portal.DataModel.Cerberus.Utilities;
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    /// <summary>
    /// Permissions of a principal, given both directly and per role.
    /// </summary>
    public class PrincipalCumulativePermissions
    {
        /// <summary>
        /// Учетная запись
        /// </summary>
        public Principal Principal { get; set; }

        /// <summary>
        /// Наименование учетной записи
        /// </summary>
        public string PrincipalFriendlyName { get; set; }

        /// <summary>
        /// Приведенные права учетной записи
        /// </summary>
        public TotalPermissions PrincipalPermissions { get; set; }

        /// <summary>
        /// Словарь, где ключ - роль, а значение - приведенные права для данной роли
        /// </summary>
        [JsonConverter(typeof(DictionaryStringObjectConverter<TotalPermissions>))]
        public Dictionary<string, TotalPermissions> RolesPermissions { get; set; }
    }

    /// <summary>
    /// Older wire shape with the same layout that uses the V1_5 permission types. It has its own
    /// converter for the V1_5 value type.
    /// </summary>
    internal class PrincipalCumulativePermissionsV1_5
    {
        /// <summary>
        /// Учетная запись
        /// </summary>
        public Principal Principal { get; set; }

        /// <summary>
        /// Наименование учетной записи
        /// </summary>
        public string PrincipalFriendlyName { get; set; }

        /// <summary>
        /// Приведенные права учетной записи
        /// </summary>
        public TotalPermissionsV1_5 PrincipalPermissions { get; set; }

        /// <summary>
        /// Словарь, где ключ - роль, а значение - приведенные права для данной роли
        /// </summary>
        [JsonConverter(typeof(DictionaryStringObjectConverter<TotalPermissionsV1_5>))]
        public Dictionary<string, TotalPermissionsV1_5> RolesPermissions { get; set; }
    }
}
