namespace Portal.Requisites
    {
    /// <summary>
    /// Exact gives only directly granted rights; Match also includes rights inherited through
    /// groups.
    /// </summary>
    public enum PermissionSearchMode
    {
        Exact, // Только прямые права
        Match // Прямые + Унаследованные
    }
}
