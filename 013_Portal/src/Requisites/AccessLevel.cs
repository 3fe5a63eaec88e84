namespace Portal.Requisites
{
    /// <summary>
    /// The values rise in order of privilege, so placing a new level out of that order breaks any
    /// comparison by value.
    /// </summary>
    public enum AccessLevel
    {
        /// <summary>
        /// Нет прав
        /// </summary>
        None,
        /// <summary>
        /// Чтение 
        /// </summary>
        Read,
        /// <summary>
        /// Чтение и запись
        /// </summary>
        ReadWrite
    }
}
