namespace Portal.Requisites
{
    /// <summary>
    /// UsersInGroup addresses every member of a group, while User addresses one person.
    /// </summary>
    public enum PermissionSubjectType
    {
        User, // Пользователь
        UsersInGroup // Пользователи в группе
    }
}
