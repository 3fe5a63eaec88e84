namespace Portal.Requisites
{
    public static class PermissionExtensions
    {
        /// <summary>
        /// Проверяет, является ли перемешение исключительно правом администратора.
        /// </summary>
        /// <param name="permission">Разрешение</param>
        /// <param name="minAccessLevel">Минимальный требуемый уровень доступа на администрирование. По умолчанию считается, что достаточно ReadWrite.</param>
        public static bool IsAdminPermission(this Permission permission, AccessLevel minAccessLevel = AccessLevel.ReadWrite)
        {
            // True only when the objects carry no id, no group and no type, which is what
            // Everything holds, and the level is at least minAccessLevel. This compares enum
            // values, so it depends on how AccessLevel is ordered.
            return !permission.Objects.Id.HasValue && !permission.Objects.GroupId.HasValue && !permission.Objects.Type.HasValue
                   && permission.AccessLevel >= minAccessLevel;
        }
    }
}
