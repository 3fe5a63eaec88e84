using System.Collections.Generic;

namespace Portal.DataModel.Cerberus.Entities
{
    /// <summary>
    /// Permissions computed for a principal on one service, plus the roles they were computed from.
    /// </summary>
    public class PrincipalPrivileges
    {
        /// <summary>
        /// Учетная запись
        /// </summary>
        public PrincipalInfo Principal { get; set; }

        /// <summary>
        /// Идентификатор сервиса, для которого запрашиваются права
        /// </summary>
        public string Service { get; set; }

        /// <summary>
        /// Роли получателя прав для которых рассчитаны права
        /// </summary>
        public List<string> Roles { get; set; }

        /// <summary>
        /// Права получателя прав доступа
        /// </summary>
        public Permissions Permissions { get; set; }
    }
}
