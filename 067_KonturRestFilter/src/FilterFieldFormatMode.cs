using System;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    /// <summary>
    /// Задает режим форматирования имени поля при сериализации в строку
    /// </summary>
    [PublicAPI]
    [Flags]
    public enum FilterFieldFormatMode
    {
        /// <summary>
        /// Режим по умолчанию, совместим с Kontur.Rest.Server.Filter версии 1.x
        /// </summary>
        [Obsolete("This mode is unsafe for serialization, AllowEscapes should be enabled, also check corresponding FilterParser uses SupportBracesAndEscapedQuotes mode")]
        Default = 0,

        /// <summary>
        /// В случаях, когда это возможно, не требует квотирования имен полей.
        /// Корректная обработка экранированных символов фильтра не гарантируется.
        /// </summary>
        AutoChooseEnclosingChar = 1 << 0,

        /// <summary>
        /// Экранированные кавычки парсятся корректно
        /// </summary>
        AllowEscapes = 1 << 1
    }
}
