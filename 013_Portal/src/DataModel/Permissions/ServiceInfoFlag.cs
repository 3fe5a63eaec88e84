using System;

namespace Portal.DataModel.Permissions
{
    /// <summary>
    /// Values are bit flags, so Enabled and Deleted can be set together; test each bit on its own
    /// instead of comparing for equality.
    /// </summary>
    [Flags]
    public enum ServiceInfoFlag
    {
        /// <summary>
        /// Не установлен ни один флаг, словно услуга не активирована
        /// </summary>
        None = 0,

        /// <summary>
        /// Услуга вкл. 
        /// </summary>
        Enabled = 1,

        /// <summary>
        /// Услуга отключена
        /// </summary>
        Deleted = 2
    }
}
