using System;

namespace Portal.DataModel.Authorizator
{
    /// <summary>
    /// Access level of a subject over every object of one type, not over a single object.
    /// </summary>
    public class AdminPermission
    {
        public AdminPermission(
            Identifier subject,
            AuthorizatorObjectType type,
            AuthorizatorAccessLevel level)
        {
            // The values are stored without validation and are read-only afterwards.
            Subject = subject;
            Type = type;
            Level = level;
        }

        /// <summary>
        /// Субъект доступа.
        /// </summary>
        public Identifier Subject { get; }

        /// <summary>
        /// Тип объекта.
        /// </summary>
        public AuthorizatorObjectType Type { get; }

        /// <summary>
        /// Уровень доступа к типу.
        /// </summary>
        public AuthorizatorAccessLevel Level { get; }
    }
}
