namespace Portal.Requisites
{
    public static class PermissionObjectsExtensions
    {
        /// <summary>
        /// Проверяет, является ли testObjects всеми пользователями.
        /// </summary>
        public static bool IsAllUsers(this PermissionObjects objects)
        {
            // Each predicate checks all three members, so a shape with an extra member set matches
            // none of them.
            return objects.HasNoId() && objects.HasType(PermissionObjectType.User) && objects.HasNoGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects всеми организациями
        /// </summary>
        public static bool IsAllOrganizations(this PermissionObjects objects)
        {
            return objects.HasNoId() && objects.HasType(PermissionObjectType.Organization) && objects.HasNoGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects всеми группами организаций.
        /// </summary>
        public static bool IsAllOrganizationGroups(this PermissionObjects objects)
        {
            return objects.HasNoId() && objects.HasType(PermissionObjectType.OrganizationsGroup) && objects.HasNoGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects всеми группами пользователей.
        /// </summary>
        public static bool IsAllUserGroups(this PermissionObjects objects)
        {
            return objects.HasNoId() && objects.HasType(PermissionObjectType.UsersGroup) && objects.HasNoGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects конкретным пользователем.
        /// </summary>
        public static bool IsUser(this PermissionObjects objects)
        {
            // A specific object needs an Id and no GroupId; if both are set, every predicate
            // returns false.
            return objects.HasId() && objects.HasType(PermissionObjectType.User) && objects.HasNoGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects конкретной организацией.
        /// </summary>
        public static bool IsOrganization(this PermissionObjects objects)
        {
            return objects.HasId() && objects.HasType(PermissionObjectType.Organization) && objects.HasNoGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects конкретной группой пользователей.
        /// </summary>
        public static bool IsUsersGroup(this PermissionObjects objects)
        {
            return objects.HasId() && objects.HasType(PermissionObjectType.UsersGroup) && objects.HasNoGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects конкретной группой организаций.
        /// </summary>
        public static bool IsOrganizationsGroup(this PermissionObjects objects)
        {
            return objects.HasId() && objects.HasType(PermissionObjectType.OrganizationsGroup) && objects.HasNoGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects всеми пользователями в группе.
        /// </summary>
        public static bool IsUsersInGroup(this PermissionObjects objects)
        {
            // Members of a group are matched by GroupId together with the member type, and Id must
            // be null.
            return objects.HasNoId() && objects.HasType(PermissionObjectType.User) && objects.HasGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects всеми организациями в группе.
        /// </summary>
        public static bool IsOrganizationsInGroup(this PermissionObjects objects)
        {
            return objects.HasNoId() && objects.HasType(PermissionObjectType.Organization) && objects.HasGroupId();
        }

        /// <summary>
        /// Проверяет, является ли testObjects любым объектом.
        /// </summary>
        public static bool IsEverything(this PermissionObjects objects)
        {
            // Unlike the other predicates, this one requires Type to be null.
            return objects.HasNoId() && objects.HasNoType() && objects.HasNoGroupId();
        }

        private static bool HasId(this PermissionObjects objects)
        {
            return objects.Id.HasValue;
        }

        private static bool HasNoId(this PermissionObjects objects)
        {
            return !objects.Id.HasValue;
        }

        private static bool HasGroupId(this PermissionObjects objects)
        {
            return objects.GroupId.HasValue;
        }

        private static bool HasNoGroupId(this PermissionObjects objects)
        {
            return !objects.GroupId.HasValue;
        }

        private static bool HasType(this PermissionObjects objects, PermissionObjectType type)
        {
            // A null Type never matches any specific type.
            return objects.Type.HasValue && objects.Type.Value == type;
        }

        private static bool HasNoType(this PermissionObjects objects)
        {
            return !objects.Type.HasValue;
        }
    }
}
