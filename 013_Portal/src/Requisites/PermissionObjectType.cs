namespace Portal.Requisites
{
    /// <summary>
    /// Despite the file name, this is not a Flags enum, so an object has exactly one of these types
    /// and the values cannot be combined.
    /// </summary>
    public enum PermissionObjectType
    {
        /// <summary>
        /// Пользователь
        /// </summary>
        User, // Пользователь

        /// <summary>
        /// Группа пользователей
        /// </summary>
        UsersGroup, // Группа пользователей

        /// <summary>
        /// Организация
        /// </summary>
        Organization, // Организация

        /// <summary>
        /// Группа организаций
        /// </summary>
        OrganizationsGroup // Группа организаций
    }
}
