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
        AllowEscapes = 1 << 1,

        /// <summary>
        /// Имена полей как есть, экранированные кавычки парсятся корректно
        /// </summary>
        Normal = AllowEscapes,

        /// <summary>
        /// Имена полей в camelCase
        /// </summary>
        Camel = 1 << 2 | AllowEscapes,

        /// <summary>
        /// Имена полей с символами вне грамматики фильтра экранируются (%XX)
        /// </summary>
        EscapeFieldName = 1 << 3 | AllowEscapes
    }
}
